/*
 * Builds per-device answer reports for two question sets and sends each one to the browser as a
 * spreadsheet download. DWINFOReport and FIReport each group-join the user devices with one answer
 * table on the session id and drop devices that have no answers. They then fold each device's
 * answers into a DeviceQuestion holding the counts, the total time and the per-answer list. Both
 * pass that list to ExporttoExcel, which writes an HTML table straight into the current response,
 * with its columns found by reflection over DeviceQuestion and Question, and then flushes and ends
 * the response.
 */
using WELBEZA.Business.Entities;
using WELBEZA.Data.EntityFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace WELBEZA.WebAPI.Controllers
{
    public class ReportController : Controller
    {
        /// <summary>
        /// Hides the controller's own HttpContext property, so this name here yields the System.Web
        /// context of the current request instead of the MVC wrapper.
        /// </summary>
        private new HttpContext HttpContext => HttpContext.Current;

        // GET: Report
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult DWINFOReport()
        {
            CEBDBContext _CEBDBContext = new CEBDBContext();

            DbSet<UserDevice> userDevices = _CEBDBContext.UserDevices;
            DbSet<DWINFO> dwInfo = _CEBDBContext.DWINFO;

            // Group join: r collects every DWINFO row whose User_SessionId equals the device's
            // SessionId. The where clause drops devices whose group is empty, and devices are
            // ordered newest first by CreatedDate.
            var query = from UserDevice userDevice in userDevices
                        join DWINFO q in dwInfo on userDevice.SessionId equals q.User_SessionId into r
                        where r.Count() > 0
                        orderby userDevice.CreatedDate descending
                        select new
                        {
                            userDevice,
                            r
                        };

            // ToList runs the database query first, so the counts, tick sums and Question lists
            // below are computed in memory over the loaded groups. TotalTime adds up Duration
            // ticks: answers of 1.5 s and 2 s give 35,000,000 ticks, which is 3.5 seconds.
            List<DeviceQuestion> deviceQuestions = query.ToList()
                .Select(a => new DeviceQuestion()
                {
                    DeviceType = a.userDevice.DeviceName,
                    UniqueID = a.userDevice.SessionId,
                    TotalCorrect = (from s in a.r where s.IsRight == true select new { s.IsRight, s.Answer, s.Duration }).Count(),
                    TotalIncorrect = (from s in a.r where s.IsRight == false select new { s.IsRight, s.Answer, s.Duration }).Count(),
                    TotalTime = new TimeSpan((from s in a.r select new { s.IsRight, s.Answer, s.Duration }).Sum(s => s.Duration.Ticks)),
                    Questions = (from c in a.r
                                 select new Question()
                                 {
                                     Question_IsCorrect = c.IsRight,
                                     Question_Response = c.Answer,
                                     Question_Time = c.Duration
                                 }).ToList()
                }).ToList();


            // The list order, newest device first, becomes the row order of the sheet.
            ExporttoExcel(deviceQuestions, "DWINFO-AnswerReport.xls");

            _CEBDBContext.Dispose();
            return RedirectToAction("Index");
        }

        public ActionResult FIReport()
        {
            CEBDBContext _CEBDBContext = new CEBDBContext();

            DbSet<UserDevice> userDevices = _CEBDBContext.UserDevices;
            DbSet<FollowingInstruction> followingInstructions = _CEBDBContext.FollowingInstruction;

            // Same join, filter and ordering as DWINFOReport, but against the FollowingInstruction
            // answers.
            var query = from UserDevice userDevice in userDevices
                        join FollowingInstruction q in followingInstructions on userDevice.SessionId equals q.User_SessionId into r
                        where r.Count() > 0
                        orderby userDevice.CreatedDate descending
                        select new
                        {
                            userDevice,
                            r
                        };

            List<DeviceQuestion> deviceQuestions = query.ToList()
                .Select(a => new DeviceQuestion()
                {
                    DeviceType = a.userDevice.DeviceName,
                    UniqueID = a.userDevice.SessionId,
                    TotalCorrect = (from s in a.r where s.IsRight == true select new { s.IsRight, s.Answer, s.Duration }).Count(),
                    TotalIncorrect = (from s in a.r where s.IsRight == false select new { s.IsRight, s.Answer, s.Duration }).Count(),
                    TotalTime = new TimeSpan((from s in a.r select new { s.IsRight, s.Answer, s.Duration }).Sum(s => s.Duration.Ticks)),
                    Questions = (from c in a.r
                                 select new Question()
                                 {
                                     Question_IsCorrect = c.IsRight,
                                     Question_Response = c.Answer,
                                     Question_Time = c.Duration
                                 }).ToList()
                }).ToList();


            // Only the answer source and this file name set the two reports apart.
            ExporttoExcel(deviceQuestions, "FI-AnswerReport.xls");

            _CEBDBContext.Dispose();
            return RedirectToAction("Index");
        }

        /// <summary>
        /// Writes the list as an HTML table, which spreadsheet programs open from the .xls
        /// attachment. Column order comes from the TypeDescriptor property order, so the header
        /// loop and the row loop must walk the same collections in the same way for cells to line
        /// up under their headers.
        /// </summary>
        private void ExporttoExcel(List<DeviceQuestion> table, string reportName)
        {
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.ClearHeaders();
            // Buffering holds output until Flush, so the header added after the DOCTYPE write
            // below still goes out with the response.
            HttpContext.Current.Response.Buffer = true;
            HttpContext.Current.Response.ContentType = "application/ms-excel";
            HttpContext.Current.Response.Write("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
            // An attachment disposition makes the browser save the output under reportName instead
            // of showing it.
            HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment;filename=" + reportName);
            HttpContext.Current.Response.Charset = "utf-8";
            HttpContext.Current.Response.ContentEncoding = Encoding.GetEncoding("windows-1250");

            //sets font
            HttpContext.Current.Response.Write("<font style='font-size:10.0pt; font-family:Calibri;'>");
            HttpContext.Current.Response.Write("<BR><BR><BR>");
            //sets the table border, cell spacing, border color, font of the text, background, font height
            HttpContext.Current.Response.Write("<Table border='1' bgColor='#ffffff' " +
              "borderColor='#000000' cellSpacing='0' cellPadding='0' " +
              "style='font-size:10.0pt; font-family:Calibri; background:white;'> <TR style='font - weight:bold; '>");

            // Fetched once and reused by the row loop below, so every row follows the header's
            // property order.
            PropertyDescriptorCollection dtProperties = TypeDescriptor.GetProperties(typeof(DeviceQuestion));
            foreach (PropertyDescriptor prop in dtProperties)
            {
                // The Questions list is spread across columns instead of filling one cell. The
                // header always reserves 20 groups, one column per Question property in each,
                // titled with DisplayName plus the 1-based group number. With three Question
                // properties this writes 60 header cells.
                if (prop.Name == "Questions")
                {
                    PropertyDescriptorCollection questionProperties = TypeDescriptor.GetProperties(typeof(Question));
                    for (int i = 1; i <= 20; i++)
                    {
                        foreach (PropertyDescriptor questionProp in questionProperties)
                        {
                            HttpContext.Current.Response.Write("<th>");
                            HttpContext.Current.Response.Write("<B>");
                            HttpContext.Current.Response.Write(questionProp.DisplayName + i.ToString());
                            HttpContext.Current.Response.Write("</B>");
                            HttpContext.Current.Response.Write("</th>");
                        }
                    }
                }
                else
                {

                    // Every other DeviceQuestion property gets a single header cell titled with
                    // its DisplayName.
                    HttpContext.Current.Response.Write("<th>");
                    HttpContext.Current.Response.Write("<B>");
                    HttpContext.Current.Response.Write(prop.DisplayName);
                    HttpContext.Current.Response.Write("</B>");
                    HttpContext.Current.Response.Write("</th>");
                }
            }

            // Closes the bold header row that was opened inside the table tag above.
            HttpContext.Current.Response.Write("</TR>");

            //write in new row
            foreach (DeviceQuestion item in table)
            {
                HttpContext.Current.Response.Write("<TR>");

                // Walks the same property collection as the header, so each value lands under its
                // column.
                foreach (PropertyDescriptor prop in dtProperties)
                {
                    if (prop.Name == "Questions")
                    {

                        PropertyDescriptorCollection questionProperties = TypeDescriptor.GetProperties(typeof(Question));
                        // Fills one group of cells for each answer the device actually has, in
                        // load order. A device with 5 answers fills 5 groups.
                        foreach (Question question in item.Questions)
                        {
                            foreach (PropertyDescriptor questionProp in questionProperties)
                            {
                                HttpContext.Current.Response.Write("<Td>");
                                // The property's type converter turns the value into text; a bool,
                                // for example, becomes True or False.
                                HttpContext.Current.Response.Write(questionProp.Converter.ConvertToString(questionProp.GetValue(question)));
                                HttpContext.Current.Response.Write("</Td>");
                            }
                        }

                    }
                    else
                    {
                        HttpContext.Current.Response.Write("<Td>");
                        // Scalar values such as DeviceType, the counts and TotalTime are written
                        // through their converters in the same way.
                        HttpContext.Current.Response.Write(prop.Converter.ConvertToString(prop.GetValue(item)));
                        HttpContext.Current.Response.Write("</Td>");
                    }

                }

                HttpContext.Current.Response.Write("</TR>");
            }

            HttpContext.Current.Response.Write("</Table>");
            HttpContext.Current.Response.Write("</font>");
            // Flush sends the buffered table to the client, and End finishes the response so
            // nothing more is appended to the downloaded file.
            HttpContext.Current.Response.Flush();
            HttpContext.Current.Response.End();
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.Close();
        }
    }
}
