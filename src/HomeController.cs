/*
 * Serves the home, about and contact pages, the last two passing a message string to their views
 * through ViewBag.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace Sample145862.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult About()
        {
            ViewBag.Message = "Your application description page.";

            return View();
        }

        public ActionResult Contact()
        {
            ViewBag.Message = "Your contact page.";

            return View();
        }
    }
}
