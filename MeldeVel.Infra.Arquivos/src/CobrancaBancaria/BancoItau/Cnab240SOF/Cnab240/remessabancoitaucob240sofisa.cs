/*
 * Turns the collection account in ContaCorrenteCobranca and its documents into the ordered record
 * objects of a CNAB 240 remittance, and declares the record types of the FileHelpers
 * MultiRecordEngine that writes them. CrieListaDeRegistros adds a file header and one lot header.
 * Then, for each document, it adds a segment P, a segment Q and, when fine or extra discount
 * messages call for it, a segment R, and it closes with a lot trailer and a file trailer. Three
 * private counters, shared by every builder, number the records: each record built bumps the file
 * counter, each P, Q and R and the lot trailer bump the lot counter, and the lot header takes the
 * next lot number. The trailers read these counters as totals, so the builders must run in exactly
 * the order CrieListaDeRegistros calls them. When a document's CendenteDifBoleto is set, account
 * and agency come from hyphenated strings on the document instead of ContaCedente.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240SOF.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240SOF.Cnab240
{
    public class RemessaBancoItauCob240Sofisa : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Used both as the lot header's TipoServico and as the AcaoRemessa value for which
        /// PreencherNossoNumeroDeAcordoComOBanco leaves NossoNumero unset.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";
        /// <summary>
        /// Carteira code for which ObterSegmentoR never builds a segment R.
        /// </summary>
        private const string Carteira100 = "100";
        private const int NumeroUm = 1;
        private const int NumeroZero = 0;

        /// <summary>
        /// Running count of records in the whole file; each builder increments it before creating
        /// its record, so after the file trailer it equals the total record count.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        /// <summary>
        /// Last lot number handed out; it starts at 0, so the single lot of this file gets 1.
        /// </summary>
        private int LoteDeRegistro { get; set; }

        /// <summary>
        /// Running count of detail records in the lot, used as each segment's
        /// SequencialRegistroLote and, plus header and trailer, as the lot's total.
        /// </summary>
        private int TotalRegistroLote { get; set; }
        public RemessaBancoItauCob240Sofisa()
        {
            // Stores the Sofisa layout on the inherited LayoutBancario property.
            LayoutBancario = new BancoItauCob240LayoutSofisa();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Each object placed in the list from CrieListaDeRegistros must be of one of these
            // record types for the engine to write it.
            return new MultiRecordEngine(
                typeof(BancoItauCob240HeaderArquivoSofisa),
                typeof(BancoItauCob240HeaderLoteSofisa),
                typeof(BancoItauCob240SegmentoPSofisa),
                typeof(BancoItauCob240SegmentoQSofisa),
                typeof(BancoItauCob240SegmentoRSofisa),
                typeof(BancoItauCob240SegmentoS1E2Sofisa),
                typeof(BancoItauCob240SegmentoS3Sofisa),
                typeof(BancoItauCob240SegmentoY1Sofisa),
                typeof(BancoItauCob240TrailerLoteSofisa),
                typeof(BancoItauCob240TrailerArquivoSofisa)
            );
        }

        /// <summary>
        /// The order of these three calls is the order of the records in the file, and the trailers
        /// depend on the counters that the header and detail builders have already advanced.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerArquivo);
        }

        /// <summary>
        /// All documents go into one lot. Its header is built first, so its lot number can be
        /// copied into every segment that follows.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            var headerLote = ObterHeaderLote();
            listaDeRegistros.Add(headerLote);

            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var segmentoP = ObterSegmentoP(documento);
                // P and Q do not set the lot number themselves; it is copied from the lot header
                // here, while R receives it as a parameter.
                segmentoP.LoteDeServico = headerLote.LoteServico;
                listaDeRegistros.Add(segmentoP);

                var segmentoQ = ObterSegmentoQ(documento);
                segmentoQ.LoteDeServico = headerLote.LoteServico;
                listaDeRegistros.Add(segmentoQ);

                // A null R is just skipped. Because ObterSegmentoR bumps both counters only after
                // its early returns, a skipped R leaves no gap in the numbering.
                var segmentoR = ObterSegmentoR(documento, headerLote.LoteServico);
                if (segmentoR != null)
                {
                    listaDeRegistros.Add(segmentoR);
                }
            }
        }

        /// <summary>
        /// string.Concat treats a null part as empty, but the separators stay, so "RUA", "FLORES",
        /// "10" and a null complement give "RUA FLORES, 10 - ", which Trim turns into "RUA FLORES,
        /// 10 -" before the last RemovaSimbolos.
        /// </summary>
        private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            var strings = new[]
            {
                documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), 
                ", ", 
                documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), 
                " - ", 
                documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            var enderecoCompleto = string.Concat(strings).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart();
            return enderecoCompleto.RemovaSimbolos();
        }

        /// <summary>
        /// Builds the optional segment R carrying discounts 2 and 3 and the fine; it returns null
        /// when there is nothing for it to carry.
        /// </summary>
        private BancoItauCob240SegmentoRSofisa ObterSegmentoR(DocumentoCobranca documento, string loteServico)
        {
            // The carteira check comes first, so carteira "100" never gets a segment R whatever
            // its messages are.
            if (ContaCorrenteCobranca.Carteira.Codigo.Equals(Carteira100))
                return null;
            
            var tiposDeMensagens = new List<TipoMensagemEnum> {TipoMensagemEnum.Multa, TipoMensagemEnum.Desconto};

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            // Only fine and discount messages aimed at the remittance, alone or together with the
            // boleto, count here.
            var mensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum))
                .ToList();

            if (mensagens.Count() == NumeroZero)
                return null;

            // Discount 1 goes in segment P, so only codes above 1 are kept for R.
            var msgDesconto = mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > NumeroUm).OrderBy(x => x.Codigo)
                .ToList();
            
            var msgMulta = mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            // When there is no fine, msgMulta is null and null == 0 is false, so that case does
            // not return here; only an existing fine of value 0 together with no extra discount
            // skips R.
            if (!msgDesconto.Any() && msgMulta?.Valor == 0)
                return null;

            // The file counter and the lot counter are advanced only once R is known to be
            // produced, keeping the file and lot totals in step with the records actually added.
            ObterSequencialRegistroNoArquivo();
            var registroDetalheR = new BancoItauCob240SegmentoRSofisa
            {
                Banco = "637",
                LoteDeServico = loteServico,
                SequencialRegistroLote = ObterSequencialRegistroDoLote().To<string>(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
            };

            // Discounts are picked by their Codigo, 2 and 3; any other code above 1 is filtered in
            // but not written.
            var desconto2 = msgDesconto.FirstOrDefault(x => x.Codigo == 2);
            if (desconto2?.Codigo > 0)
            {
                registroDetalheR.CodigoDesconto2 = desconto2.CodigoInstrucao;
                registroDetalheR.ValorDesconto2 = desconto2.Valor;
                registroDetalheR.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }

            var desconto3 = msgDesconto.FirstOrDefault(x => x.Codigo == 3);
            if (desconto3?.Codigo > 0)
            {
                registroDetalheR.CodigoDesconto3 = desconto3.CodigoInstrucao;
                registroDetalheR.ValorDesconto3 = desconto3.Valor;
                registroDetalheR.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // Without a positive fine the record keeps only whatever discount fields were filled
            // above.
            if (msgMulta == null || msgMulta.Valor <= 0)
                return registroDetalheR;
            
            registroDetalheR.CodigoMulta = msgMulta.CodigoInstrucao;
            registroDetalheR.DataMulta = msgMulta.Data.ToString("ddMMyyyy");
            
            // A percentage fine is formatted with N4 and an amount with N2, then RemoveCharacter
            // is given "," and "." to drop, e.g. 2.5 becomes "2.5000" before the separators go.
            registroDetalheR.ValorMulta = msgMulta.CodigoInstrucao ==
                                          TipoMultaEnum.Percentual.To<int>().ToString()
                ? msgMulta.Percentual.ToString("N4").RemoveCharacter(",.", "")
                : msgMulta.Valor.ToString("N2").RemoveCharacter(",.", "");

            return registroDetalheR;
        }

        /// <summary>
        /// Builds the single lot header, taking the next lot number and the company's registration
        /// and account data.
        /// </summary>
        private BancoItauCob240HeaderLoteSofisa ObterHeaderLote()
        {
            ObterSequencialRegistroNoArquivo();

            // Only the first document's CendenteDifBoleto flag and cedente strings shape the lot
            // header.
            var documento = ContaCorrenteCobranca.DocumentosCobranca?.FirstOrDefault();
            
            // DataGravacao is the current date as ddMMyyyy and NumRemRet is the remittance number
            // from the account.
            var registroHeaderLote = new BancoItauCob240HeaderLoteSofisa
            {
                Banco = "637",
                LoteServico = ObterLoteDeServico().ToString(),
                TipoServico = AcaoRemessaEntradaTitulo,
                TipoOperacao = "R",
                VersaoLote = "030",
                TipoDeInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao).TrimStart(),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia?.RemovaSimbolos(),
                DigitoAgencia = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia?.RemovaSimbolos(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos(),
                DigitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos(),
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumRemRet = ContaCorrenteCobranca.NumeroRemessa.To<string>(),
                DataGravacao = DateTime.Now.Date.ToString("ddMMyyyy"),
            };

            // On override, the document strings are split on '-': "1234-5" gives Conta "1234" and
            // DigitoConta "5", while "1234" gives an empty digit. The same applies to the agency.
            if (!documento.CendenteDifBoleto) return registroHeaderLote;
            
            var  cedenteConta = documento.ContaCedente?.Split('-');
            var cedenteAgencia = documento.AgenciaCedente?.Split('-');
            
            registroHeaderLote.Conta = cedenteConta[0];
            registroHeaderLote.DigitoConta = cedenteConta.Length > NumeroUm ? cedenteConta[1] : string.Empty;

            registroHeaderLote.Agencia = cedenteAgencia[0];
            registroHeaderLote.DigitoAgencia = cedenteAgencia.Length > NumeroUm ? cedenteAgencia[1] : string.Empty;
            
            return registroHeaderLote;
        }

        /// <summary>
        /// Builds segment P for one document: amounts, dates, the account, discount 1, interest and
        /// protest instructions.
        /// </summary>
        private BancoItauCob240SegmentoPSofisa ObterSegmentoP(DocumentoCobranca documento)
        {
            ObterSequencialRegistroNoArquivo();

            var registroDetalheP = new BancoItauCob240SegmentoPSofisa
            {
                Banco = "637",
                DataVencimento = documento.DataVencimento.To<DateTime>(),
                Aceito = documento.Aceito,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", ""),
                UsoDaEmpresa = documento.NumeroControle,
                DataEmissao = documento.DataDocumento.To<DateTime>(),
                ValorDoTitulo = documento.ValorDocumento,
                CodigoMoeda = 9.ToString(),
                ServicoClassificacao = ContaCorrenteCobranca.OutrasInformacoes1,
                TipoDocumento = "2",
                SequencialRegistroLote = ObterSequencialRegistroDoLote().To<string>(),
                EmissaoBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                DistribuicaoBloqueto = ObterTipoDeDistribuicaoBoleto(documento),
                EspecieTitulo = documento.TipoDocumento,
                FormaDeCadastramento = "2",
                ValorAbatimento = documento.ValorAbatimento,
                AgenciaCobranca = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia?.RemovaSimbolos(),
                DvAgencia = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia?.RemovaSimbolos(),
                ContaCobranca = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos(),
                ModalidadeCorrespondente = ContaCorrenteCobranca.OutrasInformacoes2,
                CodigoCarteira = documento.Carteira?.TrimStart('0'),
            };
            
            // Write-off or return fields are filled only for a positive code; otherwise they stay
            // unset.
            if (documento.CodigoBaixaDevolucao > 0)
            {
                registroDetalheP.CodigoBaixaDevolucao = documento.CodigoBaixaDevolucao.ToString();
                registroDetalheP.DiasParaBaixaDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Only the message with Codigo 1 fills discount 1 here; codes 2 and 3 go to segment R.
            var desconto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Desconto &&
                                                                   destinoMensagenm.Contains(d.DestinoEnum) && d.Codigo == 1);
            if (desconto != null)
            {
                registroDetalheP.CodigoDesconto1 = desconto.CodigoInstrucao;
                registroDetalheP.DataDesconto1 = desconto.Data.ToString("ddMMyyyy");
                registroDetalheP.ValorDesconto1 = desconto.Valor;
            }

            var jurosPorAtraso = documento.Mensagens
                .FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(d.DestinoEnum));

            if (jurosPorAtraso != null)
            {
                registroDetalheP.CodigoJuros = jurosPorAtraso.CodigoInstrucao;
                registroDetalheP.DataJuros = jurosPorAtraso.Data.ToString("ddMMyyyy");

                // Interest per day as an amount uses Valor with N2; any other interest code uses
                // Percentual with N4. Both are passed through RemovaSimbolos.
                var jurosDia = jurosPorAtraso.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString()
                    ? jurosPorAtraso.Valor.ToString("N2").RemovaSimbolos()
                    : jurosPorAtraso.Percentual.ToString("N4").RemovaSimbolos();

                registroDetalheP.JurosDia = jurosDia;
            }
            else
            {
                // With no interest message, the interest code is fixed to "3".
                registroDetalheP.CodigoJuros = "3";
            }

            var protesto = documento.Mensagens
                .FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(d.DestinoEnum));

            if (protesto != null)
            {
                registroDetalheP.CodigoProtesto = protesto.CodigoInstrucao;
                registroDetalheP.DiasProtesto = protesto.DiasAplicar.To<string>();
            }
            else
            {
                // With no protest message, the code is the integer value of NaoProtestar, written
                // as text.
                registroDetalheP.CodigoProtesto = TipoInstrucaoProtestoEnum.NaoProtestar.To<int>().ToString();
            }
            
            
            // Account and agency override the ContaCedente values only when this document's
            // CendenteDifBoleto is set, split on '-' as in the headers.
            if (!documento.CendenteDifBoleto) return registroDetalheP;
            
            var  cedenteConta = documento.ContaCedente?.Split('-');
            var  cedenteAgencia = documento.AgenciaCedente?.Split('-');
            
            registroDetalheP.ContaCobranca = cedenteConta[0];
            registroDetalheP.DvConta = cedenteConta.Length > NumeroUm ? cedenteConta[1] : string.Empty;

            registroDetalheP.AgenciaCobranca = cedenteAgencia[0];
            registroDetalheP.AgenciaCobrancaDac = cedenteAgencia.Length > NumeroUm ? cedenteAgencia[1] : string.Empty;
            
            // NossoNumero is filled only on this path, after the account override; otherwise
            // segment P leaves it unset.
            PreencherNossoNumeroDeAcordoComOBanco(documento, registroDetalheP);
                
            return registroDetalheP;
        }

        private void PreencherNossoNumeroDeAcordoComOBanco(DocumentoCobranca documento, BancoItauCob240SegmentoPSofisa registroDetalheP)
        {
            // For an entry action ("01") NossoNumero is left unset.
            if (ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaTitulo)
                return;

            // For Banco "341" the cleaned NossoNumero loses its last character; for any other bank
            // NossoNumeroCorrespondente is used.
            var nossoNumero = registroDetalheP.Banco == "341"
                ? documento.NossoNumero.RemovaSimbolos().Substring(0, documento.NossoNumero.RemovaSimbolos().Length - 1)
                : documento.NossoNumeroCorrespondente.RemovaSimbolos();

            // Spaces and then leading zeros are removed, so " 000123 " becomes "123"; a null value
            // stays null.
            registroDetalheP.NossoNumero = nossoNumero?.Trim().TrimStart('0');
        }

        /// <summary>
        /// Bank-sent options map to "1", e-mail options map to "3", and company-sent or any other
        /// value maps to "2".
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

        private BancoItauCob240SegmentoQSofisa ObterSegmentoQ(DocumentoCobranca documento)
        {
            ObterSequencialRegistroNoArquivo();
            // Builds segment Q with payer, guarantor and correspondent data.
            // NossoNumBcoCorrepondent is left-padded with zeros to 13 characters, e.g. "4567"
            // becomes "0000000004567"; longer values are kept as they are.
            var registroDetalheQ = new BancoItauCob240SegmentoQSofisa
            {
                Banco = "637",
                TipoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).TrimStart(),
                InscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeDoSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDoSacado = ObterEnderecoCompletoDoSacado(documento),
                BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepSacado = documento.Sacado.Cep.RemovaSimbolos().RemovaSimbolos(),
                CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                UfSacado = documento.Sacado.Uf.EmMaiusculo(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                TipoInscricaoSacador = ObterTipoDeInscricaoSacador(documento).TrimStart(),
                InscricaoSacador = documento.SacadorAvalista.CnpjCpf.RemovaSimbolos(),
                NomeDoSacador = documento.SacadorAvalista.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SequencialRegistroLote = ObterSequencialRegistroDoLote().To<string>(),
                BancoCorrespondente = ContaCorrenteCobranca.BancoNumero,
                NossoNumBcoCorrepondent = documento.NossoNumero.PadLeft(13, '0')
            };
            return registroDetalheQ;
        }

        /// <summary>
        /// An empty guarantor CnpjCpf gives an empty registration type instead of the "0" that
        /// ObterTipoDeInscricao would return.
        /// </summary>
        private string ObterTipoDeInscricaoSacador(DocumentoCobranca documento)
        {
            if (string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf))
                return "";

            return ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao).TrimStart();
        }
        
        /// <summary>
        /// Pre-increment, so the first lot is numbered 1.
        /// </summary>
        private int ObterLoteDeServico()
        {
            return ++LoteDeRegistro;
        }

        /// <summary>
        /// The lot trailer must be added before the file trailer, because the file trailer's count
        /// takes one more tick of the file counter after it.
        /// </summary>
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(registroTrailler);

            var trailer = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private BancoItauCob240TrailerArquivoSofisa ObterTrailer(List<object> listaDeRegistros)
        {
            // Counts lot headers in the list; this class adds exactly one, so the result is 1.
            var quantidadeDeTrailersDoLote = listaDeRegistros
                .Where(x => x.GetType() == typeof(BancoItauCob240HeaderLoteSofisa)).Cast<BancoItauCob240HeaderLoteSofisa>().Count();

            // The counter is incremented once more here, so the file trailer counts itself. With
            // two documents and no R, the records are file header 1, lot header 2, P and Q 3 to 6,
            // lot trailer 7, and file trailer 8.
            var registroTraillerDoArquivo = new BancoItauCob240TrailerArquivoSofisa
            {
                Banco = "637",
                QuantidadeLotesDoArquivo = quantidadeDeTrailersDoLote,
                QuantidadeRegistrosDoArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registroTraillerDoArquivo;
        }

        private BancoItauCob240TrailerLoteSofisa ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Adds the lot header, which never bumps the lot counter, to the lot's record total.
            const decimal somarHeaderDoLote = NumeroUm;

            ObterSequencialRegistroNoArquivo();

            // Takes the lot number from the first lot header in the list; with none, LoteServico
            // is null.
            var headerLote = (BancoItauCob240HeaderLoteSofisa) listaDeRegistros.FirstOrDefault(x =>
                x.GetType() == typeof(BancoItauCob240HeaderLoteSofisa));


            // The lot counter is bumped once more for the trailer itself, so with two documents
            // and no R the four details give 5, plus the header makes 6.
            var registroTrailer = new BancoItauCob240TrailerLoteSofisa
            {
                Banco = "637",
                LoteServico = headerLote?.LoteServico,
                QuantRegLote = (ObterSequencialRegistroDoLote() + somarHeaderDoLote).ToString()
            };
            return registroTrailer;
        }

        /// <summary>
        /// Builds the file header from the company and account data. Like the lot header, it can
        /// switch account and agency to the first document's hyphenated strings.
        /// </summary>
        private BancoItauCob240HeaderArquivoSofisa ObterRegistroHeaderArquivo()
        {
            ObterSequencialRegistroNoArquivo();

            var documento = ContaCorrenteCobranca.DocumentosCobranca?.FirstOrDefault();

            // Generation date and time come from the local clock, and the remittance number is
            // used as the file sequence.
            var registroHeaderArquivo = new BancoItauCob240HeaderArquivoSofisa
            {
                Banco = "637",
                TipoDeInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao).TrimStart(),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos(),
                CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now.ToString("HHmmss"),
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeBanco = "BANCO SOFISA SA",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia?.RemovaSimbolos(),
                DigitoAgencia = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia?.RemovaSimbolos(),
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos(),
                DigitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos(),
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

            if (!documento.CendenteDifBoleto) return registroHeaderArquivo;
            
            var  cedenteConta = documento.ContaCedente?.Split('-');
            var  cedenteAgencia = documento.AgenciaCedente?.Split('-');
            
            registroHeaderArquivo.Conta = cedenteConta[0];
            registroHeaderArquivo.DigitoConta = cedenteConta.Length > NumeroUm ? cedenteConta[1] : string.Empty;

            registroHeaderArquivo.Agencia = cedenteAgencia[0];
            registroHeaderArquivo.DigitoAgencia = cedenteAgencia.Length > NumeroUm ? cedenteAgencia[1] : string.Empty;
            
            return registroHeaderArquivo;
        }
        
        /// <summary>
        /// Pre-increment returns the new count, so the first record is 1 and the value after the
        /// file trailer is the file's record total.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Pre-increment; detail segments are numbered from 1 within the lot.
        /// </summary>
        private int ObterSequencialRegistroDoLote()
        {
            return ++TotalRegistroLote;
        }

        /// <summary>
        /// CNPJ maps to "2", CPF maps to "1", and any other value maps to "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default:
                    return "0";
            }
        }
    }
}
