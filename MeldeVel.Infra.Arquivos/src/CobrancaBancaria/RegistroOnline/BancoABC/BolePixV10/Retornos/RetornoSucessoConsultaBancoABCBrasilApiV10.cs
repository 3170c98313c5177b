/*
 * Data shapes for the success response of a Banco ABC slip query. The root carries a status flag,
 * metadata, an error list and a data wrapper. That wrapper holds one BoletoPagamento with payee,
 * payer, guarantor, amounts, dates, and interest, fine and discount details. The classes only hold
 * values; deserializing code fills them. Most codes and identifiers are strings, which keeps
 * leading zeros such as those in the ISPB samples, while amounts are decimal.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10.Retornos
{
    public class RetornoSucessoConsultaBancoABCBrasilApiV10
    {
        public bool status { get; set; } // true
        public string name { get; set; } // TitulosPagar
        public string environmentName { get; set; } // UnitTest
        public DateTime date { get; set; } // 2022-10-21T19:47:35.4919679Z
        public DataConsulta data { get; set; }
        /// <summary>
        /// Typed as object, like the other untyped fields below, so whatever the deserializer
        /// produces is kept without a fixed shape.
        /// </summary>
        public object infos { get; set; } // {}
        /// <summary>
        /// Even in this success shape the list carries message entries; the sample holds a code
        /// with a success message.
        /// </summary>
        public List<ErroConsultaBancoABCBrasilApiV10> errors { get; set; } // []
    }

    public class ErroConsultaBancoABCBrasilApiV10
    {
        public string code { get; set; } // 002
        public string message { get; set; } // Listagem retornada com sucesso.
    }

    /// <summary>
    /// Wrapper matching the root's data property; its only field is the queried slip.
    /// </summary>
    public class DataConsulta
    {
        public BoletoPagamento boletoPagamento { get; set; }
    }

    public class BoletoPagamento
    {
        public string numeroControleParticipante { get; set; } // 2022012117133304310000012376059900000000007
        public string ispbParticipanteRecebedorPrincipal { get; set; } // 00000000
        public string ispbParticipanteRecebedorAdministrado { get; set; } // 00000000
        public string numeroControleDDA { get; set; } // 6
        public string numeroIdentificacaoTitulo { get; set; } // 0630210011774224071021
        public string numeroReferenciaAtualCadastroTitulo { get; set; } // 2014120411471408090000010304632001504790506
        public string numeroSequenciaAtualizacaoCadastroTitulo { get; set; } // 1
        /// <summary>
        /// Non-nullable DateTime fields read as 0001-01-01 (DateTime.MinValue) when no value is
        /// set, as the samples for dataLimitePagamentoTitulo and dataMovimento show. Check for that
        /// value rather than for null.
        /// </summary>
        public DateTime dataHoraSituacaoTitulo { get; set; } // 2022-11-15
        public string ispbParticipanteDestinatario { get; set; } // 00000000
        public string codigoParticipanteDestinatario { get; set; } // 001
        public PessoaBeneficiario pessoaBeneficiarioOriginal { get; set; }
        public PessoaBeneficiario pessoaBeneficiarioFinal { get; set; }
        public Pessoa pessoaPagador { get; set; }
        public PessoaSacadorAvalista pessoaSacadorAvalista { get; set; }
        public string numeroCodigoBarras { get; set; } // 31419911800000010000009031266680070001751139
        public string numeroLinhaDigitavel { get; set; } // 31419011700000010000009031266628070001751135
        public DateTime dataVencimentoTitulo { get; set; } // 2022-10-28
        public decimal valorTitulo { get; set; } // 10000.00
        public string codigoEspecieTitulo { get; set; } // 99
        public object listaCalculoTitulo { get; set; } // null
        public string tipoValorPercentualMinimoTitulo { get; set; } // 1
        public string valorPercentualMinimoTitulo { get; set; } // 0000001
        public string tipoValorPercentualMaximoTitulo { get; set; } // 2
        /// <summary>
        /// The percentage limits are strings, not decimals, so callers must parse them before doing
        /// arithmetic.
        /// </summary>
        public string valorPercentualMaximoTitulo { get; set; } // 1000000.00000
        public string quantidadePagamentoParcialRegistrado { get; set; } // 0
        public string valorSaldoAtualPagamentoTitulo { get; set; } // 10000.00
        public string quantidadeDiasProtesto { get; set; } // 0
        public string quantidadePagamentoParcial { get; set; } // 0
        public string codigoMoedaCNAB { get; set; } // 09
        public string indicadorBloqueioPagamento { get; set; } // 0
        public string indicadorPagamentoParcial { get; set; } // 2
        public DateTime dataLimitePagamentoTitulo { get; set; } // 0001-01-01
        public decimal valorAbatimentoTitulo { get; set; } // 0.01
        /// <summary>
        /// A single object despite the lista prefix, whereas listaDescontoTitulo below is a real
        /// List.
        /// </summary>
        public JurosTitulo listaJurosTitulo { get; set; }
        public MultaTitulo listaMultaTitulo { get; set; }
        /// <summary>
        /// Null in the sample, so code that iterates discounts must handle a missing list.
        /// </summary>
        public List<DescontoTitulo> listaDescontoTitulo { get; set; } // null
        public PercentualBoletoPagamento percentualBoletoPagamento { get; set; } // null
        public object listaBaixaOperacional { get; set; } // null
        public string situacaoTituloPagamento { get; set; } // 80
        public DateTime dataHoraDDA { get; set; } // 2022-11-15
        public DateTime dataMovimento { get; set; } // 0001-01-01
        public object listaBaixaEfetiva { get; set; } // null
    }

    /// <summary>
    /// Shared by both the original and the final payee on BoletoPagamento.
    /// </summary>
    public class PessoaBeneficiario
    {
        public string nome { get; set; }
        public string tipoDocumento { get; set; } // 2
        public string numeroDocumento { get; set; }
        /// <summary>
        /// Can be null, as the sample notes, so reading cep or cidade needs a null check first.
        /// </summary>
        public ListaEnderecoPessoa listaEnderecoPessoa { get; set; } // null
    }

    public class ListaEnderecoPessoa
    {
        public string cep { get; set; }
        public string logradouro { get; set; }
        public Cidade cidade { get; set; } // null
    }

    public class Cidade
    {
        public string nome { get; set; } // SAO PAULO
        public string uf { get; set; } // SP
    }

    public class Pessoa
    {
        public string tipoDocumento { get; set; } // 1
        public string numeroDocumento { get; set; }
        public string nome { get; set; }
    }

    public class PessoaSacadorAvalista
    {
        public string tipoIdentificador { get; set; } // 0
        public string identificadorAvalista { get; set; } // 0
        public string nome { get; set; } // 0
    }

    public class JurosTitulo
    {
        public string codigo { get; set; } // 1
        /// <summary>
        /// Nullable here, unlike the dates on BoletoPagamento, so a missing date stays null.
        /// </summary>
        public DateTime? data { get; set; } // 2022-10-29
        public decimal valor { get; set; } // 0.00
        /// <summary>
        /// Rates arrive as decimal percentages, for example the samples 0.03333 for juros and 2.000
        /// for multa.
        /// </summary>
        public decimal percentual { get; set; } // 0.03333
    }

    public class MultaTitulo
    {
        public string codigo { get; set; } // 2
        public DateTime? data { get; set; } // 2022-10-29
        public decimal valor { get; set; } // 0.00
        public decimal percentual { get; set; } // 2.000
    }

    public class DescontoTitulo
    {
        public string codigo { get; set; }
        public DateTime? data { get; set; } // 0001-01-01
        public decimal valor { get; set; } // 0.00000
        public decimal percentual { get; set; } // 0.00000
    }

    public class PercentualBoletoPagamento
    {
        public string tipoModeloCalculo { get; set; } // 0
        public string tipoAutorizacaoRecebimentoValorDivergente { get; set; } // 0
    }
}
