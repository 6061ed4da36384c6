using System;
using System.IO;
using System.Web;
using WELBEZA.Business.Entities;
using WELBEZA.Data.EntityFramework;
using WELBEZA.WebAPI.Controllers;
using Xunit;

namespace WELBEZA.Tests
{
    public class ReportControllerTests
    {
        /// <summary>
        /// Adds one DWINFO and one FollowingInstruction row per flag, each lasting two seconds, so
        /// both reports see the same figures.
        /// </summary>
        private static void AddAnswers(CEBDBContext context, string sessionId, params bool[] rights)
        {
            foreach (bool right in rights)
            {
                context.DWINFO.Add(new DWINFO { ItemType = 1, QuestionNumber = 1, Answer = "A", IsRight = right, Duration = TimeSpan.FromSeconds(2), User_SessionId = sessionId });
                context.FollowingInstruction.Add(new FollowingInstruction { ItemType = 1, QuestionNumber = 1, Answer = "A", IsRight = right, Duration = TimeSpan.FromSeconds(2), User_SessionId = sessionId });
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReportHasOneRowPerDeviceWithAnswersNewestFirst(bool followingInstruction)
        {
            // Fresh ids keep rows left by earlier runs in the shared database from matching the
            // asserts.
            string older = Guid.NewGuid().ToString(), newer = Guid.NewGuid().ToString(), silent = Guid.NewGuid().ToString();
            using (CEBDBContext context = new CEBDBContext())
            {
                context.UserDevices.Add(new UserDevice { SessionId = older, DeviceName = "Old", CreatedDate = DateTime.UtcNow.AddDays(-1), UpdatedDate = DateTime.UtcNow });
                context.UserDevices.Add(new UserDevice { SessionId = newer, DeviceName = "New", CreatedDate = DateTime.UtcNow, UpdatedDate = DateTime.UtcNow });
                context.UserDevices.Add(new UserDevice { SessionId = silent, DeviceName = "Silent", CreatedDate = DateTime.UtcNow, UpdatedDate = DateTime.UtcNow });
                AddAnswers(context, older, true, true, false);
                AddAnswers(context, newer, false);
                context.SaveChanges();
            }

            // These entries let System.Web build a request and context outside a hosted
            // application.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            StringWriter body = new StringWriter();
            // The report is written to the response, so its HTML ends up in body.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(body));
            try
            {
                if (followingInstruction)
                {
                    new ReportController().FIReport();
                }
                else
                {
                    new ReportController().DWINFOReport();
                }
            }
            finally
            {
                // Cleared so later tests do not see this fake context.
                HttpContext.Current = null;
            }

            string report = body.ToString();
            // Columns: device name, session id, right count, wrong count, total duration. The
            // newer device had 0 right, 1 wrong and 2s; the older had 2 right, 1 wrong and 3 × 2s
            // = 00:00:06.
            int newRow = report.IndexOf("<Td>New</Td><Td>" + newer + "</Td><Td>0</Td><Td>1</Td><Td>00:00:02</Td>");
            int oldRow = report.IndexOf("<Td>Old</Td><Td>" + older + "</Td><Td>2</Td><Td>1</Td><Td>00:00:06</Td>");
            // newRow > 0 requires the row to exist after some leading markup. oldRow > newRow
            // requires newest CreatedDate first.
            Assert.True(newRow > 0 && oldRow > newRow, report);
            // A device with no answers gets no row at all.
            Assert.DoesNotContain(silent, report);
        }
    }
}
