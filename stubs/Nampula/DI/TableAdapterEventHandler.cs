// Stand-in for Nampula.DI (the add-on framework's data layer, not served).
namespace Nampula.DI
{
    public delegate void TableAdapterEventHandler(object sender, TableAdapterEventArgs e);
}
