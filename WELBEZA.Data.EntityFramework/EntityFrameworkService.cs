/*
 * Base repository that holds one CEBDBContext per instance. CreateSession creates the context, the
 * data services add entities to it, CommitTransaction saves them, and Dispose releases it.
 */
using WELBEZA.Interfaces;

namespace WELBEZA.Data.EntityFramework
{
    /// <summary>
    /// 資料表作用實作
    /// </summary>
    public class EntityFrameworkService : IDataRepository
    {
        /// <summary>
        /// Stays null until CreateSession runs, and each later call replaces it with a new context.
        /// </summary>
        CEBDBContext _connection = null;
        public CEBDBContext dbConnection
        {
            get
            {
                return _connection;
            }
        }
        /// <summary>
        /// 開始交易
        /// </summary>
        public void BeginTransaction()
        {
       
        }

        /// <summary>
        /// Commit 交易
        /// </summary>
        public void CommitTransaction(bool closeSession)
        {
            // Writes all staged additions in one SaveChanges call; closeSession is not used, so
            // the context stays open for more work.
            dbConnection.SaveChanges();
        }

        /// <summary>
        /// 連線建立
        /// </summary>
        public void CreateSession()
        {
            this._connection = new CEBDBContext();
        }

        /// <summary>
        /// 關閉連線
        /// </summary>
        public void CloseSession()
        {
          
        }

        public void RollbackTransaction(bool closeSession)
        {
        }

        /// <summary>
        /// Dispose的實作， 於結束時皆需釋放連線。
        /// </summary>
        public void Dispose()
        {
            // Covers the case where CreateSession never ran and there is no context to release.
            if(_connection != null)
            {
                _connection.Dispose();
            }
           
        }
    }
}
