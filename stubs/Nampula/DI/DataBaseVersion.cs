// Stand-in for Nampula.DI (the add-on framework's data layer, not served): the version of an
// assembly's tables that a database holds, kept in that database.
namespace Nampula.DI
{
    internal class DataBaseVersion : TableAdapter
    {
        private readonly TableAdapterField m_Name = new TableAdapterField("Name", "Assembly", System.Data.DbType.String, 200, null, true, false);
        private readonly TableAdapterField m_Version = new TableAdapterField("Version", "Versão", 50);

        public DataBaseVersion() : base("DataBaseVersion", false)
        {
        }

        public string Name
        {
            get => m_Name.GetString();
            set => m_Name.Value = value;
        }

        public string Version
        {
            get => m_Version.GetString();
            set => m_Version.Value = value;
        }
    }
}
