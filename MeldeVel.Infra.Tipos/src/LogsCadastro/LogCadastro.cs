namespace MeldeVel.Infra.Tipos.LogsCadastro
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One changed field of a record: where (environment, class, object and field), the old and new
    /// values, and who saved it when. Rows saved together share Versao; LogItems holds the rows of
    /// such a group when they are read grouped.
    /// </summary>
    public class LogCadastro
    {
        public string Ambiente { get; set; }
        public string Classe { get; set; }
        public string Objeto { get; set; }
        public string Campo { get; set; }
        public string ValorAntigo { get; set; }
        public string ValorNovo { get; set; }
        public string Versao { get; set; }
        public string Usuario { get; set; }
        public DateTime DataHora { get; set; }
        public List<LogCadastro> LogItems { get; set; } = new List<LogCadastro>();
    }
}
