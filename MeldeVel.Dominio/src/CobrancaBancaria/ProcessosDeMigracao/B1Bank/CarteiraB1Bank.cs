/*
 * Holds a B1Bank collection portfolio as read for migration: bank account, nosso número range,
 * accounting accounts, interest, fine and discount settings, and its file layouts. Each layout
 * carries its own lines. The constructors start the lists empty, so a portfolio or layout without
 * children can still be enumerated. Several numeric-looking values are kept as strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    public class CarteiraB1Bank
    {
        public CarteiraB1Bank()
        {
            LayoutsB1Bank = new List<CarteiraLayoutB1Bank>();
        }

        public int Id { get; set; }
        public string Codigo { get; set; }
        public System.DateTime DataCriacao { get; set; }
        public string Descricao { get; set; }
        public int Tipo { get; set; }
        public string Convenio { get; set; }
        public string DiretorioRemessa { get; set; }
        public string DiretorioRetorno { get; set; }
        public string LayoutRemessa { get; set; }
        public string LayoutRetorno { get; set; }
        public string InstrucaoCaixa { get; set; }
        public int SeqRemessa { get; set; }
        public string NomeArquivo { get; set; }
        public string ComplArquivo { get; set; }
        public int FilialId { get; set; }
        public string CodigoBanco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public string BancoGeraNossoNumero { get; set; }
        /// <summary>
        /// The nosso número bounds and the last number used are strings. A range check or increment
        /// needs parsing first, because as text "9" sorts after "10".
        /// </summary>
        public string NossoNumeroIni { get; set; }
        public string NossoNumeroFim { get; set; }
        public string UltimoNossoNumero { get; set; }
        public string ContaContabilBanco { get; set; }
        public string ContaContabilDespesas { get; set; }
        public string BaixaNaContaBanco { get; set; }
        public string ContaContabilBaixa { get; set; }
        public string ContaContabilDesconto { get; set; }
        public string ContaContabilTaxas { get; set; }
        public int TipoDataBaixa { get; set; }
        public string BancoEmiteBoleto { get; set; }
        public string Layout { get; set; }
        public string SomaTaxa { get; set; }
        public string TipoEndereco { get; set; }
        public string TipoCarteira { get; set; }
        /// <summary>
        /// The percentages and the fixed amounts are kept side by side. Nothing in this class
        /// decides which of them applies.
        /// </summary>
        public decimal PercDesc { get; set; }
        public decimal PercJuros { get; set; }
        public decimal PercMulta { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorJuros { get; set; }
        public decimal ValorMulta { get; set; }
        public List<CarteiraLayoutB1Bank> LayoutsB1Bank { get; set; }
        public string NumeroCarteira { get; set; }
        public int DiasParaJuros { get; set; }
        public int DiasParaMulta { get; set; }
    }

    public class CarteiraLayoutB1Bank
    {
        public CarteiraLayoutB1Bank()
        {
            LinhasLayout = new List<CarteiraLayoutLinhaB1Bank>();
        }

        public string CarteiraCodigo { get; set; }
        public string Banco { get; set; }
        public string NomeDoBanco { get; set; }
        public string Carteira { get; set; }
        public string Layout { get; set; }
        public List<CarteiraLayoutLinhaB1Bank> LinhasLayout { get; set; }
    }

    public class CarteiraLayoutLinhaB1Bank
    { 
        public string LayoutCodigo { get; set; }
        public string Linha { get; set; }
        public string Ativo { get; set; }
        public string Campo { get; set; }
        /// <summary>
        /// The start position and length are strings, so they must be parsed before being used as
        /// offsets into a line.
        /// </summary>
        public string PosicaoIni { get; set; }
        public string Tamanho { get; set; }
        public string Sessao { get; set; }
    }
}
