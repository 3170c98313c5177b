namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    /// <summary>
    /// A user-defined object of SAP, known by its code.
    /// </summary>
    public class Udo
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
