/*
 * Stores a user device record through the shared context.
 */
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;

namespace WELBEZA.Data.EntityFramework.DataServices
{
    public class UserDataService : EntityFrameworkService, IUserDataService 
    {
        /// <summary>
        /// 新增用戶裝置Id
        /// </summary>
        public void Create(UserDevice user)
        {
            // Stages the row for the next SaveChanges call made in CommitTransaction.
            dbConnection.UserDevices.Add(user);
        }
    }
}
