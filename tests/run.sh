#!/bin/bash
# Builds, serves the site on a spare port and checks what a user and the grid see.
cd "$(dirname "$0")/.." && dotnet build -nologo -v q || exit 1
export PORT=$((RANDOM % 1000 + 20000)) pass=0 fail=0
setsid bash start.sh >obj/site.log 2>&1 &
trap "kill -- -$!" EXIT
get() { curl -sf -m 120 localhost:$PORT/$1; }
grid() { curl -s -H Content-Type:application/json -d "$2" localhost:$PORT/Grid/$1 | jq -c "${3:-.}"; }
check() { if [[ $2 == *"$3"*"$4"*"$5"* ]]; then ((pass++)); else ((fail++)); echo "FAIL $1: ${2:0:300}"; fi; }
for i in {1..120}; do get >/dev/null && break; sleep 1; done

check home "$(get; get Home/About; get Home/Contact)" GridFeatures 'description page' 'contact page'
check grid "$(get Grid/GridFeatures >/dev/null; get Grid/GridFeatures; grid UrlDataSource '{}' '"count \(.count)"')" '"Anne"' 'count 1000'
check query "$(grid UrlDataSource '{"skip":1,"take":2,"aggregates":[{"field":"OrderID"}],"sorted":[{"name":"CustomerID","direction":"ascending"},{"name":"OrderID","direction":"descending"}],"search":[{"fields":["OrderID","ShipCity"],"operator":"contains","key":"BER","ignoreCase":true}]}' '[.result[].OrderID,.count,(.aggregates|length)]')" '[10987,10977,200,200]'

order='{"value":{"OrderID":20001,"EmployeeID":3,"ShipCity":'
find='{"take":1,"where":[{"field":"OrderID","operator":"equal","value":20001}]}'
check insert-update-delete "$(grid Insert "$order"'"Oslo"}}' empty; grid UrlDataSource "$find" .result[0].ShipCity
    grid Update "$order"'"Rome","OrderDate":"2002-03-04","Verified":true}}' empty; grid UrlDataSource "$find" '.result[0]|[.ShipCity,.OrderDate,.Verified]'
    grid Delete '{"key":20001}' empty; grid Delete '{"key":1}' empty; grid UrlDataSource "$find" .count; grid UrlDataSource '{}' .count)" \
    Oslo "[\"Rome\",\"/Date($(date -d 2002-03-04 +%s)000)/\",true]" $'0\n1000'
check update-missing "$(curl -so /dev/null -w %{http_code} -d OrderID=1 localhost:$PORT/Grid/Update)" 404
check concurrent "$(for i in {1..50}; do grid Insert '{}' length & grid UrlDataSource '{}' .count & done | wc -l)" 100

echo 'class T { static void Main() { System.Console.Write(string.Join(";", new Sample145862.Controllers.GridController().Name)); } }' >obj/Name.cs
mcs -out:obj/Name.exe -r:bin/Sample145862.dll -r:bin/System.Web.Mvc.dll obj/Name.cs && cp Web.config obj/Name.exe.config && ln -sf ../App_Data/Northwind.db obj
check name "$(MONO_PATH=bin mono obj/Name.exe)" '{ Name = Nancy, code = Nancy };{ Name = Andrew' 'Anne, code = Anne }'
echo "$pass passed, $fail failed"
((fail == 0))
