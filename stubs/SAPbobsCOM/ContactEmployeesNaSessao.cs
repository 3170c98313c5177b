// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the contacts
// of a business partner (its group ContactEmployees); a line with no InternalCode is a new one (-1).
namespace SAPbobsCOM
{
    internal class ContactEmployeesNaSessao : LinhasDoSap, ContactEmployees
    {
        internal ContactEmployeesNaSessao(ObjetoDoSap parceiro) : base(parceiro, "ContactEmployees")
        {
        }

        public int InternalCode => Ler<string>() == null ? -1 : Ler<int>();

        public string Name { get => Ler<string>(); set => Gravar(value); }

        public string FirstName { get => Ler<string>(); set => Gravar(value); }

        public string MiddleName { get => Ler<string>(); set => Gravar(value); }

        public string LastName { get => Ler<string>(); set => Gravar(value); }

        public string E_Mail { get => Ler<string>(); set => Gravar(value); }
    }
}
