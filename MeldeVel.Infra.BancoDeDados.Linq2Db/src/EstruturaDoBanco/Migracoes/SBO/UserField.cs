using System.Collections.Generic;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// A user field of an SAP table, as the SBO migrations describe it; the repository hands it to
    /// the DI API.
    /// </summary>
    public class UserField
    {
        public string SboTableName { get; set; }
        public string FieldName { get; set; }
        public string FieldDescription { get; set; }
        public BoFieldTypes Type { get; set; }
        public BoFldSubTypes SubType { get; set; } = BoFldSubTypes.st_None;
        public int EditSize { get; set; }
        public BoYesNoEnum Mandatory { get; set; } = BoYesNoEnum.tNO;
        public string DefaultValue { get; set; }
        public Dictionary<string, string> ValidValues { get; set; }
    }
}
