/*
 * Builds a CNAB 400 collection remittance as an ordered list of fixed-width records: one header,
 * then for each billing document a type 1 detail and an optional type 2 detail, then a trailer.
 * CrieListaDeRegistros sets that order, and the engine from CrieEngineDeGeracaoDoArquivo is built
 * over the record classes the list can hold. Every record takes its sequence number from one
 * shared counter at the moment it is built, so numbering follows build order. Only messages whose
 * destination is BoletoERemessa or Remessa are used: the first discount goes on detail 1, and the
 * next two go on detail 2.
 */
using FileHelpers;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400LSI.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400LSI
    {
    /// <summary>
    /// Remittance generator for bank code 237. It keeps a per-instance record counter, so one
    /// instance numbers one file from 1 upward.
    /// </summary>
    public class RemessaBancoBradescoCob400LsInt : BaseGerarArquivoRemessaCobranca
        {
        private const int Zero = 0;

        /// <summary>
        /// Last sequence number handed out. It starts at 0 on a new instance and is only changed by
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400LsInt()
            {
            // The base class uses this layout object. The constructor only sets it.
            LayoutBancario = new BancoBradescoCob400LayoutLsInt();
            }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
            {
            // Lists every record class that may appear in the list. Detalhe1444 is included
            // because ObterRegistroDetalhe1 may return that subclass in place of the plain detail
            // 1.
            MultiRecordEngine multiRecordEngine = new MultiRecordEngine(typeof(BancoBradescoCob400HeaderLsInt),
                                                                  typeof(BancoBradescoCob400Detalhe1LsInt),
                                                                  typeof(BancoBradescoCob400Detalhe2LsInt),
                                                                  typeof(BancoBradescoCob400Detalhe1444LsInt),
                                                                  typeof(BancoBradescoCob400TrailerLsInt));

            return multiRecordEngine;
            }

        protected override IEnumerable CrieListaDeRegistros()
            {
            List<object> listaDeRegistros = new List<object>();

            // Header, details and trailer must be added in this order. Sequence numbers are taken
            // while each record is built, so reordering these calls would renumber the file.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
            }

        private void AdicioneHeader(List<object> listaDeRegistros)
            {
            BancoBradescoCob400HeaderLsInt registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
            }

        private void AdicioneRegistros(List<object> listaDeRegistros)
            {
            // Each document yields detail 1 and then, when needed, detail 2, so their numbers are
            // consecutive. Example: two documents, only the first with detail 2, gives header 1,
            // detail 1 as 2, detail 2 as 3, the next detail 1 as 4, and trailer 5.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
                {
                BancoBradescoCob400Detalhe1LsInt registroDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroDetalhe1);

                BancoBradescoCob400Detalhe2LsInt registroDetalhe2 = ObterRegistroDetalhe2(documento);

                if (registroDetalhe2 != null)
                    {
                    listaDeRegistros.Add(registroDetalhe2);
                    }
                }
            }

        /// <summary>
        /// Returns null when the document has neither a second or later discount nor any fine,
        /// interest, protest or other message. The caller then adds nothing.
        /// </summary>
        private BancoBradescoCob400Detalhe2LsInt ObterRegistroDetalhe2(DocumentoCobranca documento)
            {
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Skip(1) drops the first matching discount because PreencherDesconto1 already writes
            // it on detail 1 using the same filter and order. With discounts A, B, C and D, A goes
            // on detail 1, B becomes discount 2, C becomes discount 3, and D is not written.
            List<IMensagem> mensagensDesconto = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            List<IMensagem> outrasMenasgens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            bool possuiOutrasMensagens = outrasMenasgens.Any();

            if (!mensagensDesconto.Any() && !possuiOutrasMensagens)
                {
                // Returning before a sequence number is taken means a skipped detail 2 leaves no
                // gap in the numbering.
                return null;
                }

            BancoBradescoCob400Detalhe2LsInt registroDetalhe2 = new BancoBradescoCob400Detalhe2LsInt
                {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
                };

            IMensagem desconto2 = mensagensDesconto.FirstOrDefault();

            if (desconto2 != null)
                {
                // Dates are written as six digits: day, month, two-digit year.
                registroDetalhe2.DataDesconto2 = desconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += desconto2.Valor;
                }

            IMensagem desconto3 = mensagensDesconto.Skip(1).FirstOrDefault();

            if (desconto3 != null)
                {
                registroDetalhe2.DataDesconto3 = desconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = desconto3.Valor;
                }

            // Each of the four message slots takes the first message of one type: Mensagem1 fine,
            // Mensagem2 interest, Mensagem3 protest, Mensagem4 other. The text is upper-cased and
            // stripped of HTML tags. A slot stays unset when its type is absent.
            IMensagem mensagem1 = outrasMenasgens.FirstOrDefault(x => (x.TipoEnum == TipoMensagemEnum.Multa) && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem1 != null)
                {
                registroDetalhe2.Mensagem1 =
                    mensagem1.Descricao.EmMaiusculo().RemoverTagHtml();
                }

            IMensagem mensagem2 = outrasMenasgens.FirstOrDefault(x => (x.TipoEnum == TipoMensagemEnum.Juros) && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem2 != null)
                {
                registroDetalhe2.Mensagem2 =
                    mensagem2.Descricao.EmMaiusculo().RemoverTagHtml();
                }

            IMensagem mensagem3 = outrasMenasgens.FirstOrDefault(x => (x.TipoEnum == TipoMensagemEnum.Protesto) && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem3 != null)
                {
                registroDetalhe2.Mensagem3 =
                    mensagem3.Descricao.EmMaiusculo().RemoverTagHtml();
                }

            IMensagem mensagem4 = outrasMenasgens.FirstOrDefault(x => (x.TipoEnum == TipoMensagemEnum.Outras) && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem4 != null)
                {
                registroDetalhe2.Mensagem4 =
                    mensagem4.Descricao.EmMaiusculo().RemoverTagHtml();
                }

            // Defaults come from the account. Agency and account keep only the part before '-', so
            // "1234-5" becomes "1234".
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Must run after the defaults above so that a document-specific assignor can overwrite
            // them.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);
            return registroDetalhe2;
            }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2LsInt registroDetalhe2)
            {
            // Nothing changes unless the document flags a different assignor and has a non-empty
            // agency. The agency is replaced first, and the account only when the document's
            // account is not blank.
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                {
                return;
                }

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                return;
                }

            string[] contaSplit = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = contaSplit[0];

            // The digit is replaced only when the document's account has a part after '-'.
            // Otherwise the account's digit set earlier stays on this record.
            if (contaSplit.Length > 1)
                {
                registroDetalhe2.ContaCorrenteDigito = contaSplit[1];
                }
            }

        private BancoBradescoCob400Detalhe1LsInt ObterRegistroDetalhe1(DocumentoCobranca documento)
            {
            // When the document asks for the invoice record, the 444 subclass is created with the
            // invoice key and cast to the base type, so the assignments below serve both variants.
            var registroDetalhe1 = documento.GerarRegistroNotaFiscalNaRemessa ? (BancoBradescoCob400Detalhe1LsInt)new BancoBradescoCob400Detalhe1444LsInt { ChaveNfe = ObterChaveNfeSeNecessario(documento) } : new BancoBradescoCob400Detalhe1LsInt();
            registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroDetalhe1.Aceite = documento.Aceito;
            // "1" when the bank issues the slip, "2" otherwise.
            registroDetalhe1.EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2";
            registroDetalhe1.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
            registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
            registroDetalhe1.SeuNumero = documento.NumeroControle;
            registroDetalhe1.NossoNumero = ObterNossoNumero(documento);
            registroDetalhe1.DataEmissao = documento.DataDocumento;
            registroDetalhe1.DataVencimento = documento.DataVencimento;
            registroDetalhe1.NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " ");
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
            registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            // Default discount limit: the due date when ValorDesconto is above 0, else empty.
            // PreencherDesconto1 overwrites both the date and the value if a discount message
            // exists.
            registroDetalhe1.DataLimiteDesconto = ((documento.ValorDesconto) > 0) ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;

            // These run after the base fields and overwrite some of them. PreencherProtesto
            // replaces Instrucao1/2, PreencherJuros replaces ValorJurosDia, and PreencherDesconto1
            // replaces the discount date and value. Moving them earlier would let the base values
            // win.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
            }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
            {
            // Key of the first invoice. Becomes "" when the list is null or empty or the key is
            // null.
            string chaveNfe = documento.NotasFiscais?.FirstOrDefault()?.Chave;

            if (chaveNfe == null)
                {
                chaveNfe = "";
                }

            return chaveNfe;
            }

        private string ObterNossoNumero(DocumentoCobranca documento)
            {
            // Sends "0" when the bank issues the slip or generates the number and the action is
            // "01". Otherwise it sends the document's number without symbols. Example:
            // BancoGeraNossoNumero true with action "02" sends the document's own number.
            return ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ? 0.ToString() : documento.NossoNumero.RemovaSimbolos());
            }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
            {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            IMensagem desconto1 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));

            if (desconto1 == null)
                {
                return;
                }

            // The per-day bonus is set only when the account allows per-day early-payment discount
            // and the message's instruction code equals DescontoValorPorDiaCorrido. The value is
            // formatted with two decimals before symbols are removed.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && desconto1.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
                {
                registroDetalhe1.DescontoBonificadoDia = desconto1.Valor.ToString("N2").RemovaSimbolos();
                }

            registroDetalhe1.DataLimiteDesconto = desconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto1.Valor;
            }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
            {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first protest message counts.
            IMensagem mensagemProtesto = documento.Mensagens.FirstOrDefault(x => (x.TipoEnum == TipoMensagemEnum.Protesto) && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemProtesto == null)
                {
                return;
                }

            // Protest forces instruction "06", and the second instruction carries the days to
            // apply as at least two digits, so 5 becomes "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00");
            }

        private void PreencherJuros(BancoBradescoCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
            {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            IMensagem juros = documento.Mensagens.FirstOrDefault(x => (x.TipoEnum == TipoMensagemEnum.Juros) && destinoMensagenm.Contains(x.DestinoEnum));

            if (juros == null)
                {
                return;
                }

            // Replaces the JurosPorDia value set in ObterRegistroDetalhe1, but only when an
            // interest message exists.
            registroDetalhe1.ValorJurosDia = juros.Valor;
            }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
            {
            // No guarantor name means the field is left unset.
            if (documento.SacadorAvalista?.Nome == null)
                {
                return;
                }

            // The guarantor's CPF/CNPJ digits are left-padded with zeros to 15, or 15 zeros when
            // absent, and the name is appended directly. "123" plus name "ANA" gives
            // "000000000000123ANA" before upper-casing and removal of accents and symbols.
            string cpcnpfSacadorAvalista = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            cpcnpfSacadorAvalista += documento.SacadorAvalista?.Nome;

            registroDetalhe1.SacadorAvalistaEComplemento = cpcnpfSacadorAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
            {
            // Builds "TYPE STREET, NUMBER - COMPLEMENT,DISTRICT" with each part upper-cased and
            // cleaned of accents and symbols. The separators remain even when a part is empty.
            string enderecoCompletoSacado = $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} {documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, {documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - {documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()},{documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}".Trim();
            enderecoCompletoSacado = enderecoCompletoSacado.TrimStart();

            return enderecoCompletoSacado;
            }

        private void PreencherMulta(BancoBradescoCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
            {
            string CODIGO_PERC_MORA_SEM_MULTA = 0.ToString();
            string CODIGO_PERC_MORA_COM_MULTA = "2";

            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            IMensagem multa = documento.Mensagens.FirstOrDefault(x => (x.TipoEnum == TipoMensagemEnum.Multa) && destinoMensagenm.Contains(x.DestinoEnum));

            if (multa == null)
                {
                return;
                }

            registroDetalhe1.PercentualMulta = multa.Percentual;
            // Code "2" when the fine percentage is above 0, else "0" with a zero percentage.
            // Without a fine message, neither field is touched.
            registroDetalhe1.CodigoMulta = multa.Percentual > 0 ? CODIGO_PERC_MORA_COM_MULTA : CODIGO_PERC_MORA_SEM_MULTA;
            }

        /// <summary>
        /// Concatenates "0", wallet (3), agency (5), account (7) and digit. Example: wallet "9",
        /// agency "1234-5", account "98765", digit "1" gives "00090123400987651".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
            {
            string agenciaCorrentista = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agenciaCorrentista = agenciaCorrentista.PadLeft(5, '0');
            string carteiraFormatada = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            string contaCorrenteFormatada = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            string digitoContaCorrenteFormatada = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // When the bill has its own assignor, its agency is padded the same way. Its account
            // is the part before '-', padded to 7, and its digit is the part after '-',
            // or empty if there is none.
            if (documento.CendenteDifBoleto)
                {
                // The document's agency is used only if it is non-empty. Otherwise the account's
                // padded agency stays.
                agenciaCorrentista = (!string.IsNullOrEmpty(documento.AgenciaCedente)) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agenciaCorrentista;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                    {
                    string[] contaSplit = documento.ContaCedente.Split('-');
                    digitoContaCorrenteFormatada = string.Empty;
                    contaCorrenteFormatada = contaSplit[0].PadLeft(7, '0');

                    if (contaSplit.Length > 1)
                        {
                        digitoContaCorrenteFormatada = contaSplit[1];
                        }
                    }
                }

            string identificacaoEmpresaNoBanco = "0" + carteiraFormatada + agenciaCorrentista + contaCorrenteFormatada + digitoContaCorrenteFormatada;

            return identificacaoEmpresaNoBanco;
            }

        private void AdicioneTrailler(List<object> listaDeRegistros)
            {
            BancoBradescoCob400TrailerLsInt trailerLsInt = ObterTrailer();
            listaDeRegistros.Add(trailerLsInt);
            }

        private BancoBradescoCob400TrailerLsInt ObterTrailer()
            {
            // The trailer is built last, so its number equals the total count of records in the
            // list, header and trailer included.
            BancoBradescoCob400TrailerLsInt trailler = new BancoBradescoCob400TrailerLsInt { SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>() };

            return trailler;
            }

        /// <summary>
        /// Header built from fixed literals and account data. DataGeracao is the day the list is
        /// built. On a fresh instance it is the first record, so it gets number 1.
        /// </summary>
        private BancoBradescoCob400HeaderLsInt ObterRegistroHeaderArquivo() =>
            new BancoBradescoCob400HeaderLsInt
                {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(), //Sempre 1
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
                };

        /// <summary>
        /// Pre-increment, so the first call returns 1 and each later call returns one more.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
            {
            // Cnpj maps to "2", Cpf to "1", and any other value to "0". The caller converts the
            // result to int.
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
