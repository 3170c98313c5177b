/*
 * Builds a CNAB 240 billing remittance for bank code 748 as an ordered list of record objects,
 * which a FileHelpers MultiRecordEngine then writes. CrieListaDeRegistros adds the file header,
 * then one batch header. For each billing document it adds P and Q segments, plus R and Y04
 * segments when their builders return one. It ends with the batch trailer and the file trailer.
 * Three private counters are shared across the builders: the batch number, the count of records in
 * the batch, and the running sequence handed to each detail segment. The trailers read what those
 * counters and the list hold by then, so the list has to be built in exactly this order.
 */
using FileHelpers;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab240
{
    public class RemessaBancoSicrediCob240 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Compared against ContaCorrenteCobranca.AcaoRemessa to detect an inclusion remittance,
        /// and also written as TipoServico in the batch header.
        /// </summary>
        private const string TipoRemessaInclusao = "01";
        private const string Zero = "0";
        private const string CodigoInstrucaoCancelamentoProtesto = "9";

        /// <summary>
        /// Batch number, pre-incremented in ObterHeaderLote, so the single batch built per list
        /// gets 1.
        /// </summary>
        private int SequencialRegistrLote { get; set; }

        /// <summary>
        /// Counts every record of the batch: the batch header, each P, Q, R and Y04, and the batch
        /// trailer itself. For example, one document with only P and Q gives 1 + 2 + 1 = 4.
        /// </summary>
        private int TotalRegistroLote { get; set; }

        /// <summary>
        /// Feeds SequencialLote or SequencialRegistroLote of the detail segments only; headers and
        /// trailers take no number. With two documents of P and Q each, the segments get 1, 2, 3, 4
        /// in list order.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        /// <summary>
        /// Sets the inherited LayoutBancario to the Sicredi CNAB 240 layout.
        /// </summary>
        public RemessaBancoSicrediCob240()
        {
            LayoutBancario = new BancoSicrediCob240Layout();
        }

        /// <summary>
        /// Registers the eight record types the engine can write; every object placed in the list
        /// by CrieListaDeRegistros must be one of these types.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {

            return new MultiRecordEngine(typeof(BancoSicrediCob240Header),
                                         typeof(BancoSicrediCob240HeaderLote),
                                         typeof(BancoSicrediCob240SegmentoP),
                                         typeof(BancoSicrediCob240SegmentoQ),
                                         typeof(BancoSicrediCob240SegmentoY04),
                                         typeof(BancoSicrediCob240TrailerLote),
                                         typeof(BancoSicrediCob240Trailer),
                                         typeof(BancoSicrediCob240SegmentoR));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // Order matters: the trailer step counts and reads records that the two earlier steps
            // have already placed in the list.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        /// <summary>
        /// The batch trailer is added before the file trailer is built, so the file trailer's
        /// record total includes it.
        /// </summary>
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailerDoLote = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(trailerDoLote);

            var trailer = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private object ObterTrailer(List<object> listaDeRegistros)
        {
            // Counts batch headers in the list; AdicioneRegistros adds exactly one.
            var countRegistros = listaDeRegistros
                                 .Where(x => x.GetType() == typeof(BancoSicredi.Cnab240.Registros.BancoSicrediCob240HeaderLote))
                                 .Cast<BancoSicredi.Cnab240.Registros.BancoSicrediCob240HeaderLote>()
                                 .Count();

            // QuantidadeRegistroArquivo adds 1 for this trailer, which is not yet in the list.
            // With one document of P and Q, the list holds the header, batch header, P, Q and
            // batch trailer (5), so the value is 6.
            var trailler = new BancoSicrediCob240Trailer
                               {
                                   Banco = "748",
                                   LoteServico = "9",
                                   QuantidadeRegistroLote = countRegistros.To<string>(),
                                   QuantidadeRegistroArquivo = (listaDeRegistros.Count() + 1).ToString()
                               };
            return trailler;
        }

        private BancoSicrediCob240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Counts the batch trailer itself before the total is written into it.
            TotalRegistroLote += 1;
            // Takes LoteServico from the first batch header in the list, or from a freshly
            // constructed header if the list has none.
            var header = (BancoSicrediCob240HeaderLote)listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoSicrediCob240HeaderLote)) ?? new BancoSicrediCob240HeaderLote();
            var trailerLote = new BancoSicrediCob240TrailerLote
                                  {
                                      Banco = "748",
                                      LoteServico = header.LoteServico,
                                      QuantidadeRegistroLote = TotalRegistroLote.ToString()
                                  };
            return trailerLote;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // A single batch covers all documents; every segment below carries the batch's
            // LoteServico.
            var headerLote = ObterHeaderLote();
            listaDeRegistros.Add(headerLote);

            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var segmentoP = ObterSegmentoP(documento, headerLote.LoteServico);
                listaDeRegistros.Add(segmentoP);

                var segmentoQ = ObterSegmentoQ(documento, headerLote.LoteServico);
                listaDeRegistros.Add(segmentoQ);

                // A null result means no R segment for this document. The builder returns null
                // before touching any counter, so the batch count and sequence stay unchanged.
                var segmentoR = ObterSegmentoR(documento, headerLote.LoteServico);
                if (segmentoR is not null)
                {
                    listaDeRegistros.Add(segmentoR);
                }

                var segmentoY04 = ObterSegmentoY04(documento, headerLote.LoteServico);
                if (segmentoY04 is not null)
                {
                    listaDeRegistros.Add(segmentoY04);
                }
            }
        }

        private BancoSicrediCob240SegmentoY04 ObterSegmentoY04(DocumentoCobranca documento, int loteServico)
        {
            // Y04 is only produced for inclusion remittances of documents with GerarQrCodePix set.
            // Otherwise nothing is counted or numbered.
            if (ContaCorrenteCobranca.AcaoRemessa != TipoRemessaInclusao || !documento.GerarQrCodePix) return null;

            // The batch count and the sequence both advance only once the segment is certain to be
            // written.
            TotalRegistroLote++;

            var segmentoY04 = new BancoSicrediCob240SegmentoY04
            {
                Banco = "748",
                LoteServico = loteServico,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                ChavePixOuUrlPix = documento.ChavePix
            };
            return segmentoY04;
        }

        /// <summary>
        /// Carries the second and third discounts and the fine of a document, taken from its
        /// messages.
        /// </summary>
        private BancoSicrediCob240SegmentoR ObterSegmentoR(DocumentoCobranca documento, int loteServico)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Desconto };
            var destinoMensagem = ObterDestinoMensagem();
            // Keeps only fine and discount messages whose destination is BoletoERemessa or
            // Remessa.
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum)).ToList();

            if (mensagens.Count() == 0M) return null;

            // Discounts are ordered by Codigo and the first is skipped, because PreencherDesconto1
            // puts that one in segment P using the same filter and order. With discount codes 1,
            // 2, 3 and 4, this list holds 2, 3 and 4, and only 2 and 3 are written.
            var desconto23 = mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto)
                                      .OrderBy(x => x.Codigo)
                                      .Skip(1)
                                      .ToList();
            // Only the first fine message found is used; any others are ignored.
            var multa = mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            // R is written when there is a second or third discount or any fine message. A fine
            // with Valor and Percentual both 0 still produces an R segment, but its fine fields stay unset.
            if (!desconto23.Any() && multa is null) return null;

            // Unlike the other segments, Banco here comes from the account rather than the fixed
            // "748".
            TotalRegistroLote++;
            var segmentoR = new BancoSicrediCob240SegmentoR
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteServico = loteServico,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa
            };

            var desconto2 = desconto23.FirstOrDefault();
            if (desconto2 is not null)
            {
                segmentoR.ValorDesconto2 = desconto2.Valor;
                segmentoR.CodigoDesconto2 = desconto2.CodigoInstrucao;
                segmentoR.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }

            // The third discount is the second element after the skip; with fewer than three
            // discounts its fields stay unset.
            var desconto3 = desconto23.Skip(1).FirstOrDefault();
            if (desconto3 is not null)
            {
                segmentoR.CodigoDesconto3 = desconto3.CodigoInstrucao;
                segmentoR.ValorDesconto3 = desconto3.Valor;
                segmentoR.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // Fine fields are written only when Valor or Percentual is positive.
            if (multa is not null && (multa.Valor > 0M || multa.Percentual > 0))
            {
                segmentoR.CodigoMulta = multa.CodigoInstrucao;
                segmentoR.DataMulta = multa.Data.ToString("ddMMyyyy");
                // When CodigoInstrucao equals the number of TipoMultaEnum.Percentual, the
                // percentage is written; otherwise the amount. Either value is formatted with two
                // decimals by N2 and then passed to RemoveCharacter with the comma and period
                // characters.
                segmentoR.ValorMulta = multa.CodigoInstrucao == ((int)TipoMultaEnum.Percentual).To<string>() ? 
                    multa.Percentual.ToString("N2").RemoveCharacter(",.", string.Empty) : multa.Valor.ToString("N2").RemoveCharacter(",.", string.Empty);
            }

            return segmentoR;
        }

        /// <summary>
        /// Holds the payer's identification and address. Text fields pass through EmMaiusculo,
        /// RemoverAcentos and RemovaSimbolos in that order.
        /// </summary>
        private BancoSicrediCob240SegmentoQ ObterSegmentoQ(DocumentoCobranca documento, int loteServico)
        {
            TotalRegistroLote += 1;
            var segmentoQ = new BancoSicrediCob240SegmentoQ
                                {
                                    LoteServico = loteServico,
                                    NossoNumero = ObterNossoNumero(documento),
                                    Banco = "748",
                                    TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                                    NumeroInscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                                    EnderecoPagador = ObterEnderecoCompletoDoSacado(documento),
                                    BairroPagador = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    CepPagador = documento.Sacado.Cep.RemovaSimbolos(),
                                    CidadePagador = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    Uf = documento.Sacado.Uf.EmMaiusculo(),
                                    CodigoMovimento = ContaCorrenteCobranca.AcaoRemessa,
                                    NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    SequencialLote = ObterSequencialRegistroNoArquivo().To<string>(),
                                };

            // Guarantor fields are filled after construction and stay unset when there is no
            // guarantor name.
            PreencherSacadorAvalistaSeNecesssario(segmentoQ, documento);

            return segmentoQ;
        }

        private void PreencherSacadorAvalistaSeNecesssario(BancoSicrediCob240SegmentoQ segmentoQ, DocumentoCobranca documento)
        {
            // A null or empty name leaves all three guarantor fields unset, even if a CnpjCpf is
            // present.
            if (string.IsNullOrEmpty(documento.SacadorAvalista.Nome))
            {
                return;
            }
            segmentoQ.TipoInscricaoSacado = ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
            segmentoQ.NumeroInscricaoSacado = ObterNumeroInscricaoSacadoAvalista(documento);
            segmentoQ.NomeSacado = documento.SacadorAvalista.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private string ObterNumeroInscricaoSacadoAvalista(DocumentoCobranca documento)
        {
            var salacadorAvalistaCnpjCpf = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos();
            // Returns null when the CnpjCpf is null or empty after RemovaSimbolos. Otherwise it is
            // left-padded with zeros to 15 characters, so an 11-digit value becomes four zeros
            // followed by those digits.
            if (string.IsNullOrEmpty(salacadorAvalistaCnpjCpf)) return null;

            return salacadorAvalistaCnpjCpf.PadLeft(15, '0');
        }
        
        private string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            // Pieces are type, street, number and complement with fixed separators between them.
            // Null pieces come from the null-conditional calls and string.Concat treats them as
            // empty, but the separators stay.
            var stringBuilder = new string[7];
            stringBuilder[0] = documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            stringBuilder[1] = " ";
            stringBuilder[2] = documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            stringBuilder[3] = ", ";
            stringBuilder[4] = documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            stringBuilder[5] = " - ";
            stringBuilder[6] = documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            // Only outer spaces are removed. For type "RUA", street "A", number "10" and no
            // complement, the pieces join to "RUA A, 10 - " and the result is "RUA A, 10 -".
            var endereco = string.Concat(stringBuilder).Trim();
            endereco = endereco.TrimStart();
            return endereco;
        }
        
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // On an inclusion remittance where the bank issues the slip or generates the number,
            // the field is left empty. In every other case the document's NossoNumero is sent with
            // symbols removed.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == TipoRemessaInclusao ?
                string.Empty : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Holds the title's main data: assignor account, dates, amounts, first discount, interest,
        /// protest and write-off instructions.
        /// </summary>
        private BancoSicrediCob240SegmentoP ObterSegmentoP(DocumentoCobranca documento, int loteServico)
        {
            TotalRegistroLote += 1;
            var segmentoP = new BancoSicrediCob240SegmentoP
            {
                LoteServico = loteServico,
                Banco = "748",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                DigitoAgencia = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                DigitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                CodigoCarteira = ObterCarteira(),
                DataVencimento = documento.DataVencimento.To<DateTime>(),
                FormaDeCadastroTitulo = "1",
                TipoDocumento = "1",
                EmissaoBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                DistribuicaoBoleto = ObterTipoDeDistribuicaoBoleto(documento),
                Aceite = documento.Aceito,
                CodigoMovimento = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos(),
                NumeroControle = documento.NumeroControle,
                DataEmissao = documento.DataDocumento.To<DateTime>(),
                ValorTitulo = documento.ValorDocumento,
                SequencialLote = ObterSequencialRegistroNoArquivo().To<string>(),
                EpecieDocumento = documento.TipoDocumento,
                Moeda = 9.ToString("00"),
                ValorAbatimento = documento.ValorAbatimento,
                NossoNumero = ObterNossoNumero(documento)
            };

            // Order matters: PreencherProtesto, PreencherNegativacao and
            // PreencherCancelamentoProtestoNegativacao all write CodigoProtesto, and the later
            // call wins. A negativation or cancellation setting therefore replaces the code taken
            // from a protest message.
            PreencherDesconto1(documento, segmentoP);
            PreencherJuros(documento, segmentoP);
            PreencherProtesto(documento, segmentoP);
            PreencherBaixaDevolucao(documento, segmentoP);
            PreencherNegativacao(documento, segmentoP);
            PreencherCancelamentoProtestoNegativacao(documento, segmentoP);

            return segmentoP;
        }

        /// <summary>
        /// Both the bank-issued and company-issued variants map to the same code when the bank
        /// delivers: "1" by post, "3" by email. Company delivery and any unlisted value give "2".
        /// </summary>
        private string ObterTipoDeDistribuicaoBoleto(DocumentoCobranca documento)
        {
            switch (documento.TipoEmissaoDistribuicaoTituloEnum)
            {
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnvia:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnvia:
                    return "1";
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnviaEmail:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnviaEmail:
                    return "3";
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia:
                    return "2";
                default:
                    return "2";
            }
        }

        private void PreencherCancelamentoProtestoNegativacao(DocumentoCobranca documento, BancoSicrediCob240SegmentoP segmentoP)
        {
            if (documento.ProtestoNegativacao != TipoProtestoNegativacaoEnum.CancelarProtestoNegativar) return;

            // Writes the integer value of the enum member itself as the protest code; DiasProtesto
            // keeps whatever PreencherProtesto set.
            segmentoP.CodigoProtesto = ((int)documento.ProtestoNegativacao).To<string>();
        }

        private void PreencherNegativacao(DocumentoCobranca documento, BancoSicrediCob240SegmentoP segmentoP)
        {
            if (documento.ProtestoNegativacao != TipoProtestoNegativacaoEnum.Negativar) return;

            // Code "8" marks negativation. The days are padded to two digits, so 5 becomes "05".
            segmentoP.CodigoProtesto = "8";
            segmentoP.DiasProtesto = documento.DiasProtesto.ToString("00");
        }

        private void PreencherBaixaDevolucao(DocumentoCobranca documento, BancoSicrediCob240SegmentoP segmentoP)
        {
            // Only a positive CodigoBaixaDevolucao turns on the write-off. The code written is
            // always "1", whatever the document's value.
            if (documento.CodigoBaixaDevolucao <= 0M) return;
            
            segmentoP.CodigoDevolucao = "1";
            segmentoP.DiasDevolucao = documento.DiasParaBaixaDevolucao.ToString();
        }

        private void PreencherProtesto(DocumentoCobranca documento, BancoSicrediCob240SegmentoP segmentoP)
        {
            var destinoMensagem = ObterDestinoMensagem();
            // Only the first protest message with a remittance destination is used.
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagem.Contains(d.DestinoEnum));
            if (mensagemProtesto is not null)
            {
                segmentoP.CodigoProtesto = mensagemProtesto.CodigoInstrucao;
                segmentoP.DiasProtesto = mensagemProtesto.DiasAplicar.To<string>();
            }
            else
            {
                // Without a protest message the code is the number of NaoProtestar and
                // DiasProtesto stays unset.
                segmentoP.CodigoProtesto = ((int)TipoInstrucaoProtestoEnum.NaoProtestar).To<string>();
            }
        }

        private void PreencherJuros(DocumentoCobranca documento, BancoSicrediCob240SegmentoP segmentoP)
        {
            List<DestinoMensagenEnum> destinoMensagem = ObterDestinoMensagem();
            var mensagemJuros = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && destinoMensagem.Contains(d.DestinoEnum));

            // Without an interest message the code is "3", and the date and value fields stay
            // unset.
            if (mensagemJuros is null)
            {
                segmentoP.CodigoJuros = "3";
                return;
            }

            segmentoP.CodigoJuros = mensagemJuros.CodigoInstrucao;
            segmentoP.DataJuros = mensagemJuros.Data.ToString("ddMMyyyy");
            // When the code equals the number of TipoJurosPorAtrasoEnum.ValorPorDia, the amount is
            // used; any other code takes the percentage.
            var jurosValor = mensagemJuros.CodigoInstrucao == ((int)TipoJurosPorAtrasoEnum.ValorPorDia).To<string>() ? mensagemJuros.Valor : mensagemJuros.Percentual;
            segmentoP.ValorJuros = jurosValor;
        }

        private void PreencherDesconto1(DocumentoCobranca documento, BancoSicrediCob240SegmentoP segmentoP)
        {
            var destinoMensagem = ObterDestinoMensagem();
            var mensagemDesconto1 = documento.Mensagens.Where(d => d.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagem.Contains(d.DestinoEnum))
                                                       .OrderBy(d => d.Codigo)
                                                       .FirstOrDefault();
            // The first discount message by Codigo goes here, the same ordering used for the R
            // segment.
            if (mensagemDesconto1 is null) return;
            
            segmentoP.CodigoDesconto1 = mensagemDesconto1.CodigoInstrucao;
            // For discount code "3" the date is left empty; every other code gets the message date
            // as ddMMyyyy.
            var desconto1 = segmentoP.CodigoDesconto1 == "3";
            segmentoP.DataDesconto1 = !desconto1 ? mensagemDesconto1.Data.ToString("ddMMyyyy") : string.Empty;
            segmentoP.ValorDesconto1 = mensagemDesconto1.Valor;
        }

        /// <summary>
        /// Maps the account's modality to a portfolio code: Normal 1, Vinculado 2, Descontado 4,
        /// Garantia 5. Any other modality falls back to "1".
        /// </summary>
        private string ObterCarteira()
        {
            switch (ContaCorrenteCobranca.ModalidadeDeCobranca)
            {
                case ModalidadeDeBoletoEnum.Normal:
                    return "1";
                case ModalidadeDeBoletoEnum.Vinculado:
                    return "2";
                case ModalidadeDeBoletoEnum.Descontado:
                    return "4";
                case ModalidadeDeBoletoEnum.Garantia:
                    return "5";
            }

            return "1";
        }

        private BancoSicredi.Cnab240.Registros.BancoSicrediCob240HeaderLote ObterHeaderLote()
        {
            // Counts the batch header into the batch total before it is built.
            TotalRegistroLote += 1;
            var headerLote = new BancoSicredi.Cnab240.Registros.BancoSicrediCob240HeaderLote
            {
                LoteServico = ++SequencialRegistrLote,
                Banco = ContaCorrenteCobranca.ContaCedente.CodigoDoBanco,
                TipoServico = TipoRemessaInclusao,
                TipoInscricaoEmpresa = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                InscricaoEmpresa = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                DigitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                DataGeracao = DateTime.Today,
                TipoDeOperacao = "R"
            };
            return headerLote;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        /// <summary>
        /// The file header is neither counted in TotalRegistroLote nor numbered by the detail
        /// sequence.
        /// </summary>
        private BancoSicredi.Cnab240.Registros.BancoSicrediCob240Header ObterRegistroHeaderArquivo()
        {
            var header = new BancoSicredi.Cnab240.Registros.BancoSicrediCob240Header
            {
                Banco = "748",
                TipoInscricaoEmpresa = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                InscricaoEmpresa = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                NumeroConta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                DigitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                CoidgoRemessa = ((int)EnumTipoDeArquivo.Remessa).To<string>(),
                NomeBanco = "SICREDI",
                DataGeracao = DateTime.Today,
                HorarioGeracao = DateTime.Now.ToString("HHmmss"),
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

            return header;
        }
       
        /// <summary>
        /// CNPJ maps to "2", CPF to "1", and any other inscription type to "0".
        /// </summary>
        private string ObterTipoDeInscricao(Bancos.EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case Bancos.EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case Bancos.EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default:
                    return "0";
            }
        }

        private List<DestinoMensagenEnum> ObterDestinoMensagem()
        {
            // A new list is built on each call. Messages whose destination is neither value, such
            // as slip-only ones, are excluded from every filter that uses it.
            return new[] { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa }.ToList();
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment makes the first detail segment 1; each call consumes a number, so it
            // must only be called for segments that are added.
            return ++SequencialRegistroArquivo;
        }
    }
}
