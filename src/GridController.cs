/*
 * Keeps an in-memory list of orders in a static field shared by every request and serves it to a
 * grid. GridFeatures seeds the list and hands a copy to the view, UrlDataSource answers paged,
 * searched, sorted and filtered reads, and Update, Insert and Delete change the list in place.
 * Each access takes a lock on the list itself. Employee data comes from NorthwindDataContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Syncfusion.JavaScript;
using Syncfusion.JavaScript.DataSources;
using Syncfusion.JavaScript.Models;

namespace Sample145862.Controllers
{
    public class GridController : Controller
    {
        /// <summary>
        /// Static, so every controller instance and request sees the same orders; the list is also
        /// the lock object for each access.
        /// </summary>
        public static List<Orders> order = new List<Orders>();

        /// <summary>
        /// Fills the list with 1000 orders on the first call; later calls leave it as it is.
        /// </summary>
        public List<Orders> BindDataSource()
        {
            // A non-empty list means seeding already ran, so nothing is added twice.
            if (order.Count > 0)
            {
                return order;
            }

            // n and employeeId step by 10 per pass, so 100 passes give OrderIDs 10001 to 11000
            // with no repeats, while EmployeeIDs repeat within a pass, e.g. 1, 2, 2, 4, 4, 6, 7,
            // 8, 9, 10 in the first.
            int n = 10000;
            int employeeId = 0;

            for (int i = 1; i < 101; i++)
            {
                order.Add(new Orders(n + 1, employeeId + 1, "VINET", "Reims", new DateTime(1991, 05, 15), true));
                order.Add(new Orders(n + 2, employeeId + 2, "VICTE", "Munster", new DateTime(1990, 04, 04), false));
                order.Add(new Orders(n + 3, employeeId + 2, "VINET", "Berlin", new DateTime(1957, 11, 30), true));
                order.Add(new Orders(n + 4, employeeId + 4, "VICTE", "Mexico", new DateTime(1930, 10, 22), true));
                order.Add(new Orders(n + 5, employeeId + 4, "FRGYE", "Colchester", new DateTime(1953, 02, 18), false));
                order.Add(new Orders(n + 6, employeeId + 6, "HANAR", "Lyon", new DateTime(1995, 10, 22), true));
                order.Add(new Orders(n + 7, employeeId + 7, "RICSU", "Bern", new DateTime(1999, 05, 29), false));
                order.Add(new Orders(n + 8, employeeId + 8, "WELLI", "Graz", new DateTime(2000, 01, 01), true));
                order.Add(new Orders(n + 9, employeeId + 9, "ERNSH", "Seattle", new DateTime(1996, 08, 08), true));
                order.Add(new Orders(n + 10, employeeId + 10, "CENTC", "Oulu", new DateTime(2005, 03, 15), true));
                n += 10;
                employeeId += 10;
            }

            return order;
        }

        public ActionResult GridFeatures()
        {
            // BindDataSource takes no lock itself, so it runs inside this one, and the view gets a
            // copy rather than the shared list.
            lock (order)
            {
                BindDataSource();
                ViewBag.datasource = order.ToList();
            }
            ViewBag.employees = new NorthwindDataContext().EmployeeViews.ToList();
            return View();
        }

        public class Orders
        {
            public Orders()
            {
            }

            public Orders(long OrderID, int EmployeeID, string CustomerID, string ShipCity, DateTime OrderDate, bool Verified)
            {
                this.OrderID = OrderID;
                this.EmployeeID = EmployeeID;
                this.CustomerID = CustomerID;
                this.ShipCity = ShipCity;
                this.OrderDate = OrderDate;
                this.Verified = Verified;
            }


            public long OrderID { get; set; }

            public int EmployeeID { get; set; }

            public string CustomerID { get; set; }

            public string ShipCity { get; set; }
            public DateTime OrderDate { get; set; }

            public bool Verified { get; set; }
        }

        public class DataResult
        {
            public IEnumerable<Orders> result { get; set; }
            public int count { get; set; }
        }

        /// <summary>
        /// Searching, sorting and filtering run first, aggregates and the total count are taken
        /// over the filtered rows, and only then are Skip and Take applied. With no search or
        /// filter, Skip 20 and Take 10 return OrderIDs 10021 to 10030 while count stays 1000.
        /// </summary>
        public ActionResult UrlDataSource(DataManager dm)
        {
            IEnumerable orders;
            // Copying under the lock lets the rest of the pipeline run without holding it.
            lock (order)
                orders = order.ToList();
            DataOperations operation = new DataOperations();
            List<string> aggregateColumns = new List<string>();
            if (dm.Search != null && dm.Search.Count > 0)
            {
                orders = operation.PerformSearching(orders, dm.Search);  //Searching
            }
            if (dm.Sorted != null && dm.Sorted.Count > 0) //Sorting
            {
                orders = operation.PerformSorting(orders, dm.Sorted);
            }
            if (dm.Where != null && dm.Where.Count > 0) //Filtering
            {
                // The first Where entry's operator is passed as the combining operator for all
                // entries.
                orders = operation.PerformWhereFilter(orders, dm.Where, dm.Where[0].Operator);
            }
            IEnumerable aggregate;
            if (dm.Aggregates != null)
            {
                for (int i = 0; i < dm.Aggregates.Count; i++)
                    aggregateColumns.Add(dm.Aggregates[i].Field);
            }

            aggregate = operation.PerformSelect(orders, aggregateColumns);

            // Counted before paging so the grid can size its pager over all matching rows.
            int count = orders.Cast<Orders>().Count();
            orders = operation.PerformSkip(orders, dm.Skip);
            orders = operation.PerformTake(orders, dm.Take);

            return Json(new { result = orders, count = count, aggregates = aggregate });
        }

        /// <summary>
        /// Each read queries a new data context and wraps each distinct first name as an object
        /// whose Name and code are the same string.
        /// </summary>
        public List<object> Name
        {
            get
            {
                List<string> val = new NorthwindDataContext().EmployeeViews.Select(x => x.FirstName).Distinct().ToList();
                List<object> names = new List<object>();
                foreach (string p in val)
                {
                    names.Add(new { Name = p, code = p });
                }
                return names;
            }
        }

        public ActionResult Update(Orders value)
        {
            lock (order)
            {
                // Matched by OrderID; when none matches the request gets a 404 and nothing
                // changes.
                var ord = order.Where(or => or.OrderID == value.OrderID).FirstOrDefault();
                if (ord == null)
                    return HttpNotFound();
                ord.OrderID = value.OrderID;
                ord.EmployeeID = value.EmployeeID;
                ord.CustomerID = value.CustomerID;
                ord.ShipCity = value.ShipCity;
                ord.OrderDate = value.OrderDate;
                ord.Verified = value.Verified;
                return Json(value);
            }
        }

        public ActionResult Insert(Orders value)
        {
            lock (order)
            {
                // Appended as posted; the response is a copy of the whole list, not just the new
                // order.
                order.Add(value);
                return Json(order.ToList());
            }
        }
        public ActionResult Delete(int key)
        {
            // When no OrderID matches, FirstOrDefault gives null and Remove leaves the list
            // unchanged; key is echoed back either way.
            lock (order)
                order.Remove(order.Where(or => or.OrderID == key).FirstOrDefault());
            return Json(key);
        }

    }
}
