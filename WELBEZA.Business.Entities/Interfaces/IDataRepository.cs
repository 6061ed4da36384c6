using System;

namespace WELBEZA.Interfaces
{
    /// <summary>
    /// Session and transaction of a data service
    /// </summary>
    public interface IDataRepository : IDisposable
    {
        void CreateSession();
        void BeginTransaction();
        void CommitTransaction(bool closeSession);
        void RollbackTransaction(bool closeSession);
        void CloseSession();
    }
}
