/*
 * Builds a Santander Chile payment remittance as an ISO 20022 pain.001.001.03 XML document from
 * the payments in ContaCorrente. The FileHelpers engine and record list it supplies stay empty.
 * The file's content is produced in CorrigirArquivosQuandoNecessario, which builds the XML through
 * AdicionaRegistroXml and overwrites the given path. AdicionaRegistroXml keeps only the transfer
 * and PIX modalities, turns each payment into its own PmtInf block through ObtemXml, and writes a
 * group header with the count and the total amount. FormatarValor, ObterCodigoDoProduto and
 * ObterTipoDeConta map values to the text that goes into the XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Santander.Chile.XmlV3.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Chile.XmlV3
{
    public class RemessaSantanderChileXmlV3 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Every element name is qualified with this namespace, so the root and all children share
        /// the pain.001.001.03 default namespace.
        /// </summary>
        readonly XNamespace _xmlns = "urn:iso:std:iso:20022:tech:xsd:pain.001.001.03";
        readonly XNamespace _xsi = "http://www.w3.org/2001/XMLSchema-instance";

        public RemessaSantanderChileXmlV3()
        {
            LayoutBancario = new SantanderChileXmlV3Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Declares the header and trailer record types only to satisfy the base generator. No
            // records of these types are produced here.
            var engine = new MultiRecordEngine(new[] { typeof(RegistroChileXmlV3Header), typeof(RegistroChileXmlV3Trailer) });
            return engine;
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            // Returns an empty list, so the engine has nothing to write. The actual output comes
            // from CorrigirArquivosQuandoNecessario.
            return new List<object>();
        }

        private void AdicionaRegistros(List<object> listaDeRegistros)
        {
            AdicionaRegistroXml(listaDeRegistros);
        }

        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            // Holds at most one item, the finished XDocument. It stays empty when no payment has a
            // matching modality.
            var listaDeRegistros = new List<object>();

            AdicionaRegistros(listaDeRegistros);
            
            // Append is false, so an existing file at this path is replaced. If the list is empty,
            // the file is left empty.
            using (var fileStreamWriter = new System.IO.StreamWriter(caminhoENomeDoArquivo, false, System.Text.Encoding.UTF8))
            {
                // StreamWriter.Write(object) writes each record's ToString text, which for the
                // XDocument is its XML markup.
                listaDeRegistros.ForEach(registro => { fileStreamWriter.Write(registro); });
            }
        }
        
        private void AdicionaRegistroXml(List<object> listaDeRegistros)
        {
            // Only these transfer and PIX modalities enter the XML. Payments with any other
            // modality are left out of the file.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.DocCompe
            };

            List<TransacaoDePagamento> transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            // Returns without adding a document, which leaves the written file empty.
            if (!transacoesDePagamento.Any())
                return;

            var listaDePagamentos = new List<XElement>();

            int contadorPagamentos = 0;
            decimal somaPagamentos = 0;

            // Grouping by modality and payment type only changes the order of the PmtInf blocks:
            // payments of the same pair sit together, in order of each pair's first appearance.
            // The count and the total are the same as for the ungrouped list.
            var lista = transacoesDePagamento.GroupBy(c => new { c.ModalidadeDePagamento, c.TipoDePagamento }).ToList();
            var document = ObterCabecalhoXDocument();
            foreach (var item in lista)
            {
                var pagamentosCredito = item.ToList();
                // Accumulates the total of all included payments. For example, payments of 100.5
                // and 20 give NbOfTxs 2 and CtrlSum "120.50".
                somaPagamentos += item.Sum(x => x.ValorDoDocumento);

                foreach (var transacaoDePagamento in pagamentosCredito)
                {
                    contadorPagamentos++;
                    var paymentXElement = ObtemXml(transacaoDePagamento);
                    listaDePagamentos.Add(paymentXElement);
                }
            }

            // ObterCabecalhoXDocument always creates this child under the root, so the
            // null-conditional accesses do not skip the insert here.
            var cstmrCdtTrfInitnElement = document.Root?.Element(_xmlns + "CstmrCdtTrfInitn");
            // GrpHdr is added before the payment list, so the header precedes every PmtInf inside
            // CstmrCdtTrfInitn.
            cstmrCdtTrfInitnElement?.Add(
                new XElement(_xmlns + "GrpHdr",
                    new XElement(_xmlns + "MsgId", ContaCorrente.NumeroDaRemessa),
                    new XElement(_xmlns + "CreDtTm", ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("yyyy-MM-ddTHH:mm:ss")),
                    new XElement(_xmlns + "NbOfTxs", contadorPagamentos),
                    new XElement(_xmlns + "CtrlSum", FormatarValor(somaPagamentos)),
                    new XElement(_xmlns + "InitgPty",
                        new XElement(_xmlns + "Nm", ContaCorrente.Sacado.Nome))
                ),
                listaDePagamentos
            );

            listaDeRegistros.Add(document);            
        }

        private XDocument ObterCabecalhoXDocument()
        {
            var document = new XDocument(
                new XDeclaration("1.0", "UTF-8", "no"),            
                new XElement(_xmlns + "Document",
                    new XAttribute(XNamespace.Xmlns + "xsi", _xsi),               
                    new XElement(_xmlns + "CstmrCdtTrfInitn")
                )
            );

            return document;
        }

        private XElement ObtemXml(TransacaoDePagamento transacaoDePagamento)
        {
            // Falls back to CLP when the payment has no currency. The debtor account currency
            // below is always CLP, whatever the payment's currency.
            var ccy = new XAttribute("Ccy",transacaoDePagamento.Moeda??"CLP");
            string produto = ObterCodigoDoProduto(transacaoDePagamento.TipoDePagamento);

            // Each payment gets its own PmtInf with exactly one CdtTrfTxInf, with method TRF and
            // service level URGP. The category purpose code comes from the payment type.
            var paymentXElement = new XElement(_xmlns + "PmtInf",
                new XElement(_xmlns + "PmtMtd", "TRF"),
                new XElement(_xmlns + "PmtTpInf",
                    new XElement(_xmlns + "SvcLvl",    
                        new XElement(_xmlns + "Cd", "URGP")
                    ),
                    new XElement(_xmlns + "CtgyPurp", 
                        new XElement(_xmlns + "Cd", produto)
                    )
                ),
                new XElement(_xmlns + "ReqdExctnDt", transacaoDePagamento.DataDePagamento.ConverteDataParaString("yyyy-MM-dd")),
                new XElement(_xmlns + "DbtrAcct",
                    new XElement(_xmlns + "Id",
                        new XElement(_xmlns + "IBAN", ContaCorrente.NumeroDaConta.IBAN),
                        new XElement(_xmlns + "Othr", new XElement(_xmlns + "Id", ContaCorrente.NumeroDaConta.NumeroDaConta))
                    ),
                    new XElement(_xmlns + "Ccy", "CLP")
                ),
                new XElement(_xmlns + "CdtTrfTxInf",                    
                    new XElement(_xmlns + "RgltryRptg",
                        new XElement(_xmlns + "Dtls", 
                            new XElement(_xmlns + "Cd", transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco)
                        )
                    ),
                    new XElement(_xmlns + "PmtId",
                        new XElement(_xmlns + "EndToEndId", transacaoDePagamento.SeuNumero)
                    ),
                    new XElement(_xmlns + "Amt",
                        new XElement(_xmlns + "InstdAmt",
                            ccy,
                            FormatarValor(transacaoDePagamento.ValorDoDocumento)
                        )
                    ),
                    new XElement(_xmlns + "CdtrAgt",
                        new XElement(_xmlns + "FinInstnId",                            
                            new XElement(_xmlns + "BIC", transacaoDePagamento.ContaFavorecido.CodigoSwiftContaParceiro),
                            new XElement(_xmlns + "ClrSysMmbId", 
                                new XElement(_xmlns + "MmbId", 
                                    transacaoDePagamento.ContaFavorecido.CodigoDoBanco
                                )
                            )
                        )
                    ),
                    new XElement(_xmlns + "Cdtr",
                        new XElement(_xmlns + "Nm", transacaoDePagamento.Cedente.Nome.MaxLength(16)),
                        new XElement(_xmlns + "PstlAdr",
                            new XElement(_xmlns + "StrtNm", transacaoDePagamento.Cedente.Endereco),
                            new XElement(_xmlns + "BldgNb", transacaoDePagamento.Cedente.NumeroDoEndereco),
                            new XElement(_xmlns + "TwnNm", transacaoDePagamento.Cedente.Cidade)
                        ),
                        new XElement(_xmlns + "Id",
                            new XElement(_xmlns + "OrgId",
                                new XElement(_xmlns + "Othr",
                                    new XElement(_xmlns + "Id", transacaoDePagamento.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos()),
                                    new XElement(_xmlns + "SchmeNm",
                                        new XElement(_xmlns + "Cd", "TXID")
                                    )
                                )
                            )                            
                        )
                    ),
                    new XElement(_xmlns + "CdtrAcct",
                        new XElement(_xmlns + "Id",
                            new XElement(_xmlns + "IBAN", transacaoDePagamento.ContaFavorecido.IBAN),
                            new XElement(_xmlns + "Othr",
                                new XElement(_xmlns + "Id", transacaoDePagamento.ContaFavorecido.NumeroDaConta)
                            )
                        ),
                        new XElement(_xmlns + "Tp",
                            new XElement(_xmlns + "Cd", 
                                ObterTipoDeConta(transacaoDePagamento.ContaFavorecido.TipoConta)
                            )
                        )
                    ),
                    new XElement(_xmlns + "RmtInf",
                        new XElement(_xmlns + "Strd",
                            new XElement(_xmlns + "RfrdDocInf",
                                new XElement(_xmlns + "Nb", transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.SerieStr)
                            )
                        ),
                        new XElement(_xmlns + "Ustrd", transacaoDePagamento.Observacoes)
                    )
                )
            );
            return paymentXElement;
        }        

        /// <summary>
        /// Suppliers and clients map to SUPP; salaries, benefits and every unlisted type map to
        /// SALA.
        /// </summary>
        private static string ObterCodigoDoProduto(EnumTipoDePagamentoGenerico tipoDePagamento)
        {
            switch (tipoDePagamento)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                case EnumTipoDePagamentoGenerico.Clientes:
                    return "SUPP";
                case EnumTipoDePagamentoGenerico.Salarios:
                case EnumTipoDePagamentoGenerico.Beneficios:
                    return "SALA";
                default:
                    return "SALA";
            }
        }

        /// <summary>
        /// Only ContaCorrente yields CACC. Every other enum value, including any added later,
        /// yields SVGS.
        /// </summary>
        private string ObterTipoDeConta(TipoContaBancariaEnum tipoConta)
        {
            return tipoConta == TipoContaBancariaEnum.ContaCorrente ? "CACC" : "SVGS";
        }

        /// <summary>
        /// Positive values are written with the given number of decimals, a dot separator and no
        /// grouping, so 1234.5 becomes "1234.50". Zero and negative values are both written as "0",
        /// with no decimals.
        /// </summary>
        private static string FormatarValor(decimal valor, int casasDecimais = 2)
        {
            return valor > 0
                ? valor.ToString(string.Format("F{0}", casasDecimais), CultureInfo.InvariantCulture)
                : 0M.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Keeps the original order of ContaCorrente.ListaDePagamentos and includes any payment
        /// whose modality appears in the array.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
        {
            var transacoesDePagamento = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            return transacoesDePagamento;
        }
    }
}
