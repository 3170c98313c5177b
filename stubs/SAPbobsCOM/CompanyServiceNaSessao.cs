// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// company's services (Company.GetCompanyService): deposits and external and internal reconciliations.
namespace SAPbobsCOM
{
    internal class CompanyServiceNaSessao : CompanyService
    {
        private readonly Company _company;

        internal CompanyServiceNaSessao(Company company)
        {
            _company = company;
        }

        public object GetBusinessService(ServiceTypes serviceType)
        {
            switch (serviceType)
            {
                case ServiceTypes.DepositsService: return new DepositsServiceNaSessao(_company);
                case ServiceTypes.ExternalReconciliationsService: return new ExternalReconciliationsServiceNoBanco(_company);
                default: return new InternalReconciliationsServiceNaSessao(_company);
            }
        }
    }
}
