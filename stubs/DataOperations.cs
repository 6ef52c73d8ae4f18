// Stand-in for Essential JS 1's server data classes: they run the grid's query on any list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.JavaScript.Models { }

namespace Syncfusion.JavaScript.DataSources
{
    public class DataManager
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public List<Sort> Sorted { get; set; }
        public List<Filter> Where { get; set; }
        public List<Filter> Search { get; set; }
        public List<Filter> Aggregates { get; set; }
    }

    public class Sort
    {
        public string Name { get; set; }
        public string Direction { get; set; }
    }

    public class Filter
    {
        public string Field { get; set; }
        public List<string> Fields { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
        public string Key { get; set; }
        public bool IgnoreCase { get; set; }
        public bool IsComplex { get; set; }
        public string Condition { get; set; }
        public List<Filter> Predicates { get; set; }
    }

    public class DataOperations
    {
        public IEnumerable PerformSearching(IEnumerable data, List<Filter> search)
            => data.Cast<object>().Where(r => search.All(s => s.Fields.Any(f => Match(Get(r, f), s.Operator, s.Key, s.IgnoreCase))));

        public IEnumerable PerformSorting(IEnumerable data, List<Sort> sorted) => sorted.Aggregate(data.Cast<object>().OrderBy(r => 0),
            (o, s) => s.Direction == "descending" ? o.ThenByDescending(r => Get(r, s.Name)) : o.ThenBy(r => Get(r, s.Name)));

        public IEnumerable PerformWhereFilter(IEnumerable data, List<Filter> where, string condition)
            => data.Cast<object>().Where(r => Pass(r, where, condition));

        public IEnumerable PerformSelect(IEnumerable data, List<string> fields)
            => data.Cast<object>().Select(r => fields.Distinct().ToDictionary(f => f, f => Get(r, f)));

        public IEnumerable PerformSkip(IEnumerable data, int skip) => data.Cast<object>().Skip(skip);

        public IEnumerable PerformTake(IEnumerable data, int take) => data.Cast<object>().Take(take);

        static object Get(object record, string field) => record.GetType().GetProperty(field).GetValue(record, null);

        static bool Pass(object record, List<Filter> where, string condition)
        {
            Func<Filter, bool> pass = w => w.IsComplex ? Pass(record, w.Predicates, w.Condition) : Match(Get(record, w.Field), w.Operator, w.Value, w.IgnoreCase);
            return condition == "or" ? where.Any(pass) : where.All(pass);
        }

        static bool Match(object field, string op, object value, bool ignoreCase)
        {
            string a = ignoreCase ? ("" + field).ToLower() : "" + field, b = ignoreCase ? ("" + value).ToLower() : "" + value;
            int c = op.Contains("with") || op == "contains" || field is string || field == null ? string.CompareOrdinal(a, b)
                : ((IComparable)field).CompareTo(Convert.ChangeType(value, field.GetType()));
            return op == "contains" ? a.Contains(b) : op == "startswith" ? a.StartsWith(b) : op == "endswith" ? a.EndsWith(b)
                : op == "equal" ? c == 0 : op == "notequal" ? c != 0 : op == "lessthan" ? c < 0 : op == "lessthanorequal" ? c <= 0
                : op == "greaterthan" ? c > 0 : op == "greaterthanorequal" && c >= 0;
        }
    }
}
