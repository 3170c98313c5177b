namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// A user table of SAP (stored with an @ before its name).
    /// </summary>
    public class UserTable
    {
        public string TableName { get; set; }
        public string TableDescription { get; set; }
    }
}
