/*
 * Registers a UserDevice through the user data service after UserBusinessRules checks it, and
 * reports success or failure in an out TransactionalInformation. Validation happens before any
 * session is opened, and a valid device is then written inside a transaction that is committed
 * before success is recorded. CloseSession runs in the finally block on every path, and exceptions
 * become a failed status with their message.
 */
using System.Collections.Generic;
using WELBEZA.Business.Common;
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;
using FluentValidation.Results;

namespace WELBEZA.Business
{
    public class UserBusinessService
    {
        private IUserDataService _userDataService;

        public UserBusinessService(IUserDataService userDataService)
        {
            _userDataService = userDataService;
        }

        public UserDevice Create(UserDevice user, out TransactionalInformation transaction)
        {
            transaction = new TransactionalInformation();

            try
            {
                var validator = new UserBusinessRules();

                var results = validator.Validate(user);

                var isvalid = results.IsValid;
                IList<ValidationFailure> failures = results.Errors;

                // On failure the out value becomes the one PopulateValidationErrors builds, and
                // the device is returned without being stored.
                if (!isvalid)
                {
                    transaction = ValidationErrors.PopulateValidationErrors(failures);
                    return user;
                }

                _userDataService.CreateSession();
                _userDataService.BeginTransaction();

                _userDataService.Create(user);

                _userDataService.CommitTransaction(true);
                transaction.ReturnStatus = true;
                transaction.ReturnMessage.Add("Successfully created.");
            }
            catch (System.Exception ex)
            {
                var msg = ex.Message;
                transaction.ReturnMessage.Add(msg);
                transaction.ReturnStatus = false;
            }
            finally
            {
                _userDataService.CloseSession();
            }
            // The caller always gets back the same UserDevice instance it passed in.
            return user;
        }
    }
}
