/*
 * Holds one dashboard entry, with its title, quantity, value and percentage, plus child entries of
 * the same shape so entries can nest.
 */
using System.Collections.Generic;

namespace TortaRia.Web.API.Controllers.Dashboards
{
    public class Dashboard
    {
        public Dashboard()
        {
            Items = new List<Dashboard>();
        }

        public string Titulo { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public decimal Percentual { get; set; }
        public List<Dashboard> Items { get; set; }
    }
}
