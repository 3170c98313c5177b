namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.Enumeradores
{
    /// <summary>
    /// Referente ao header do lote e do arquivo
    /// </summary>
    public class TipoDeInscricaoBradesco
    {
        /// <summary>
        /// Value 3 is unused; the numbering jumps from 2 to 4.
        /// </summary>
        public const int CnpjParaTributo = 1;

        public const int CpfParaTributo = 2;

        public const int CeiParaTributo = 4;
    }

    /// <summary>
    /// Referete ao header do lote e do arquivo
    /// </summary>
    public class TipoDeContaBradesco
    {
        public const int ContaCorrenteIndividual = 1;

        public const int ContaPoupancaIndividual = 2;

        public const int ContaDepositoJudicialIndividual = 3;

        //CONTAS CONJUNTAS
        public const int ContaCorrenteConjunt = 11;

        public const int ContaPoupancaConjunta = 12;

        public const int ContaDepositoJudicialConjunt = 13;
    }

    /// <summary>
    /// Referete ao header do lote e do arquivo
    /// </summary>
    public class CodigosCamaraCompensadoraBradesco
    {
        /// <summary>
        /// These are three-character strings because the leading zeros in "018" and "009" must be
        /// written out.
        /// </summary>
        public const string CamaraCompensadoraParaDoc = "700";

        public const string CamaraCompensadoraParaTed = "018";

        public const string CamaraCompensadoraParaPix = "009";
    }

    /// <summary>
    /// Referente ao registro Registro 1 Bloco 1 da posicão 104 a 106
    /// </summary>
    public class TipoDeMovimentoBradesco
    {
        /// <summary>
        /// Movement codes are not consecutive: 0 includes, 5 alters and 9 excludes.
        /// </summary>
        public const int INCLUSAO = 0;

        public const int ALTERACAO = 5;

        public const int EXCLUSAO = 9;
    }
}
