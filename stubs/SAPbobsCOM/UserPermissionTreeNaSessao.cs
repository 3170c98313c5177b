// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): an entry
// of the user authorization tree (OUPT), kept in the session (ObjetoDoSap) under its own
// PermissionID, which it needs.
namespace SAPbobsCOM
{
    internal class UserPermissionTreeNaSessao : ObjetoDoSap, UserPermissionTree
    {
        internal UserPermissionTreeNaSessao(Company company) : base(company, BoObjectTypes.oUserPermissionTree)
        {
        }

        protected override string Cabecalho => "UserPermissionTree";

        protected override string CampoObrigatorio => "PermissionID";

        protected override string CampoDaChave => "PermissionID";

        protected override bool ChaveDoProprioObjeto => true;

        public string PermissionID { get => Ler<string>(); set => Gravar(value); }

        public string ParentID { get => Ler<string>(); set => Gravar(value); }

        public string Name { get => Ler<string>(); set => Gravar(value); }

        public BoYesNoEnum IsItem { get => Ler<BoYesNoEnum>(); set => Gravar(value); }

        public BoUPTOptions Options { get => Ler<BoUPTOptions>(); set => Gravar(value); }

        public bool GetByKey(string permissionID) => Carregar(permissionID);
    }
}
