/*
 * Saves an experience specialist answer record through the shared context.
 */
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;


namespace WELBEZA.Data.EntityFramework.DataServices
{
    public class DWINFOAnswerDataService : EntityFrameworkService, IDWINFOAnswerDataService 
    {
        /// <summary>
        /// 新增體驗專員回答
        /// </summary>
        /// <param name="dwinfo">DWINFO資料表模型</param>
        public void Create(DWINFO dwinfo)
        {
            // Only stages the insert, which reaches the database when CommitTransaction calls
            // SaveChanges; CreateSession must run first or dbConnection is null.
            dbConnection.DWINFO.Add(dwinfo);
        }
    }
}
