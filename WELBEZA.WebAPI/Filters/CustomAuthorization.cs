/*
 * Authorization filter that lets a request through only when its SessionId header equals the
 * SessionId of a UserDevice row in the database. On success it copies the value into a
 * USERSESSIONID request header. On failure it sets a 401 response carrying a message and status
 * object.
 */
using WELBEZA.Data.EntityFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace WELBEZA.WebAPI.Filters
{
    public class CustomAuthorization : AuthorizationFilterAttribute
    {
        #region Methods

        /// <summary>
        /// Method to perform filter operation of authorization
        /// </summary>
        /// <param name="actionContext"></param>
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            try
            {
                IEnumerable<string> sessionIdValues;

                // Only the first SessionId value is checked, and a missing header or an empty
                // first value is rejected before any database context is created.
                if (!actionContext.Request.Headers.TryGetValues("SessionId", out sessionIdValues) ||
                    String.IsNullOrEmpty(sessionIdValues.First()))
                {
                    HandleUnauthorizedRequest(actionContext, new { Message = "Please pass valid SessionId.", Status = "InvalidSessionId" });
                }
                else
                {
                    using (CEBDBContext contextDBService = new CEBDBContext())
                    {
                        String requestSessionId = sessionIdValues.First();
                        // Only whether a matching row exists is tested, and the row itself is not
                        // used.
                        if ((contextDBService.UserDevices.FirstOrDefault(u => u.SessionId.Equals(requestSessionId)) != null))
                        {
                            actionContext.Request.Headers.Add("USERSESSIONID", requestSessionId);
                        }
                        else
                        {
                            HandleUnauthorizedRequest(actionContext, new { Message = "Invalid user, please pass valid sessionid.", Status = "RecordNotFound" });
                        }
                        contextDBService.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Method to handle unauthorized request for the requested API endpoing controller resource
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ActionContext"></param>
        /// <param name="ErrorMessage"></param>
        private void HandleUnauthorizedRequest<T>(HttpActionContext ActionContext, T ErrorMessage)
        {
            // Setting Response in an authorization filter stops the pipeline, so the action never
            // runs and the anonymous object becomes the 401 body.
            ActionContext.Response = ActionContext.Request.CreateResponse(HttpStatusCode.Unauthorized, ErrorMessage);
        }

        #endregion Methods
    }
}
