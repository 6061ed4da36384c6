/*
 * Saves a public official answer record through the shared context.
 */
using WELBEZA.Business.Entities;
using WELBEZA.Interfaces;


namespace WELBEZA.Data.EntityFramework.DataServices
{
    public class FIAnswerDataService : EntityFrameworkService, IFIAnswerDataService 
    {
        /// <summary>
        /// 新增公職人員回答
        /// </summary>
        /// <param name="FIInfo"> FollowingInstruction資料表模型</param>
        public void Create(FollowingInstruction FIInfo)
        {
            // Only stages the insert, which is written when CommitTransaction calls SaveChanges;
            // dbConnection stays null until CreateSession runs.
            dbConnection.FollowingInstruction.Add(FIInfo);
        }
    }
}
