/*
 * Wraps a company-service transaction in a disposable object. Constructing it starts a
 * transaction, Commit or RollBack ends it, and Dispose rolls back once. Each start and end runs
 * inside a TransManager scope obtained for the name "default". The end path marks that scope
 * complete whether EndTransaction succeeds or throws.
 */
using System;
using Nampula.DI;
using TortaRia.Infra.Cobranca.Antigo.Sbo;
using SAPbobsCOM;

namespace TortaRia.Infra.Cobranca.Antigo.Factory
{
    public class ConnTrans : IDisposable
    {
        #region Properties

        private bool _disposed;

        #endregion

        #region Construtores

        public ConnTrans()
        {
            StartTransIfNeeded();
        }

        #endregion

        #region Dispose
        /// <summary>
        /// The _disposed flag makes repeat calls no-ops, so Dispose triggers the rollback at most
        /// once per instance. With pDisposing false, nothing is ended.
        /// </summary>
        private void Dispose(bool pDisposing)
        {
            if (this._disposed) return;

            if (pDisposing)
                this.RollBack();

            this._disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Static, so it holds no per-object state and always uses the shared SboCompanyService
        /// instance.
        /// </summary>
        private static void StartTransIfNeeded()
        {
             SboCompanyService lSboService = SboCompanyService.Instance;
                
                using (TransManager lTransactionLocal = TransManager.GetTrans("default", true))
                {                   
                    lSboService.StartTransaction();
                }            
        }

        public void Commit()
        {
            EndTransIfNeeded(eEndTrans.Commit);
        }

        public void RollBack()
        {
            EndTransIfNeeded(eEndTrans.Rollback);
        }

        private static void EndTransIfNeeded(eEndTrans pEndTrans)
        {            
            using (TransManager lTransaction = TransManager.GetTrans("default", true))
            {                
                SboCompanyService lSboService = SboCompanyService.Instance;
                
                // Maps the enum to the SAP option: Rollback gives wf_RollBack, and any other value
                // gives wf_Commit.
                BoWfTransOpt lRollback = pEndTrans == eEndTrans.Rollback ? BoWfTransOpt.wf_RollBack : BoWfTransOpt.wf_Commit;
                try
                {
                    lSboService.EndTransaction(lRollback);     
                }
                catch
                {
                    lTransaction.Complete();
                    throw;
                }
                finally
                {
                    lTransaction.Complete();
                }
            }
        }
        #endregion
    }
}
