// Stand-in for Essential JS 1's grid script: a plain table that does only what GridFeatures.cshtml asks.
var ej = { DataManager: options => options, UrlAdaptor: function () { } };

$.fn.ejGrid = function (o) {
    let grid = this, dm = o.dataSource, cols = o.columns, page = 1, sorted = [], search = "", rows, sel, adding;
    const key = cols.find(c => c.isPrimaryKey).field, post = (url, data, done) =>
        $.ajax({ url, type: "POST", contentType: "application/json", data: JSON.stringify(data), success: done || load }), go = p => { page = p; load(); };

    function show(c, v) {
        const f = (c.dataSource || []).find(d => d[c.foreignKeyField] == v), m = /Date\((-?\d+)/.exec(v);
        return f ? f[c.foreignKeyValue] : m ? new Date(+m[1]).toISOString().slice(0, 10) : v;
    }

    function load() {
        post(dm.url, { skip: page * 12 - 12, take: 12, sorted,
            search: search ? [{ fields: cols.map(c => c.field), operator: "contains", key: search, ignoreCase: true }] : [],
            aggregates: o.summaryRows[0].summaryColumns.map(s => ({ field: s.dataMember })) }, draw);
    }

    const editRow = d => $("<tr>").append(cols.map(c => $("<td>").append((c.foreignKeyField
        ? $("<select>").append(c.dataSource.map(e => new Option(e[c.foreignKeyValue], e[c.foreignKeyField]))) : $("<input>"))
        .attr("name", c.field).val(show({}, d[c.field]) ?? ""))));

    function draw(r) {
        const pages = Math.ceil(r.count / 12) || 1, table = $("<table border=1>"), act = {
            add: () => { adding = true; table.find("tr:first").after(editRow({})); },
            edit: () => table.find("tr").eq(sel + 1).replaceWith(editRow(rows[sel])),
            delete: () => post(dm.removeUrl, { key: rows[sel][key] }),
            update: () => {
                const value = {};
                table.find("[name]").each((i, e) => { value[e.name] = $(e).val(); });
                post(adding ? dm.insertUrl : dm.updateUrl, { value });
            },
            cancel: load,
            previous: () => go(Math.max(page - 1, 1)),
            next: () => go(Math.min(page + 1, pages))
        }, buttons = names => names.map(t => t == "search"
            ? $("<input>").val(search).change(e => { search = e.target.value; go(1); }) : $("<button>").text(t).click(act[t]));
        rows = r.result;
        sel = adding = null;
        table.append($("<tr>").append(cols.map(c => $("<th>").text(c.headerText || c.field).click(() => {
            sorted = [{ name: c.field, direction: sorted[0] && sorted[0].name == c.field && sorted[0].direction == "ascending" ? "descending" : "ascending" }];
            load();
        }))), rows.map((d, i) => $("<tr>").append(cols.map(c => $("<td>").text(show(c, d[c.field])))).click(e => {
            sel = i;
            $(e.currentTarget).css("background", "#cde").siblings().css("background", "");
        })), $("<tr>").append($("<td>").text(`${o.summaryRows[0].title}: ${r.aggregates.length}`)));
        grid.empty().append(buttons(o.toolbarSettings.toolbarItems), table, buttons(["previous", "next"]), ` page ${page} of ${pages} (${r.count} items)`);
    }

    load();
    return this;
};
