using System;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs
{
    /// <summary>
    /// One bill (título) that the bank reports to the paying company through DDA, read from a
    /// return file or from a bank API: the company, the payee (cedente), the bar code, the dates,
    /// the values and the discount, interest, fine and protest instructions.
    /// </summary>
    public class DdaTransacao
    {
        public string EmpresaNome { get; set; }
        public string EmpresaInscricao { get; set; }
        public string EmpresaCodigoConverio { get; set; }
        public IdentificacaoDaContaCorrente EmpresaConta { get; set; }

        public string CedenteNome { get; set; }
        public int CedenteTipoInscricao { get; set; }
        public string CedenteNumeroInscricao { get; set; }
        public IdentificacaoDaContaCorrente CedenteConta { get; set; }
        public string PracaCobranca { get; set; }

        public string CodigoMoeda { get; set; }
        public string CodigoBarras { get; set; }
        public string CodigoDeMovimento { get; set; }
        public string DescricaoMovimento { get; set; }
        public int CarteiraCobranca { get; set; }
        public string EspecieTitulo { get; set; }
        public DateTime? EmissaoTitulo { get; set; }
        public DateTime? DataVencimento { get; set; }
        public string NumeroDocumento { get; set; }
        public decimal ValorNominalTitulo { get; set; }
        public decimal QuantidadeMoeda { get; set; }

        public int Codigo1Desconto { get; set; }
        public DateTime? Data1Desconto { get; set; }
        public decimal Valor1Desconto { get; set; }
        public int Codigo2Desconto { get; set; }
        public DateTime? Data2Desconto { get; set; }
        public decimal Valor2Desconto { get; set; }
        public int Codigo3Desconto { get; set; }
        public DateTime? Data3Desconto { get; set; }
        public decimal Valor3Desconto { get; set; }

        public int CodigoJurosMora { get; set; }
        public decimal JurosDeMora { get; set; }
        public int CodigoMulta { get; set; }
        public DateTime? DataMulta { get; set; }
        public decimal ValorMulta { get; set; }
        public decimal ValorAbatimento { get; set; }
        public int CodigoProtesto { get; set; }
        public DateTime? DataLimiteProtesto { get; set; }
        public int NumeroDiaProtesto { get; set; }

        public string Instrucao1 { get; set; }
        public string Instrucao2 { get; set; }
        public int SacadorAvalistaTipoInscricao { get; set; }
        public string SacadorAvalistaNumeroInscricao { get; set; }
        public string SacadorAvalistaNome { get; set; }

        /// <summary>
        /// The file (or API query) the bill came from; the import uses them to find a file read
        /// before.
        /// </summary>
        public string NomeDoArquivo { get; set; }
        public DateTime DataDoArquivo { get; set; }
        public string HashDoArquivo { get; set; }
    }
}
