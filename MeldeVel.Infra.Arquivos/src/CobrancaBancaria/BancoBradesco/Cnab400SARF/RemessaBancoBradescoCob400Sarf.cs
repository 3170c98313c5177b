/*
 * Builds a Bradesco CNAB 400 remittance in the SARF layout as an ordered list of record objects,
 * which a FileHelpers MultiRecordEngine writes out. CrieListaDeRegistros fixes the order: one
 * header, then for each collection document a detail 1 record, an optional detail 2 and a detail
 * 6, and finally one trailer. Every record takes its sequence number from a single counter at the
 * moment it is built, so records must be built in the same order they are added. Field values come
 * from the inherited ContaCorrenteCobranca and from each document's Mensagens, filtered to
 * messages whose destination includes the remittance.
 */
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SARF.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using FileHelpers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SARF
{
    public class RemessaBancoBradescoCob400Sarf : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Running record number shared by all record builders. It starts at 0 and is
        /// pre-incremented, so the header gets 1. Nothing here resets it, so a second list built on
        /// the same instance continues numbering from where the first stopped.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Sarf()
        {
            // Sets the inherited LayoutBancario to the Bradesco SARF CNAB 400 layout.
            LayoutBancario = new BancoBradescoCob400LayoutSarf();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine has to be given every record type that can appear in the list. Detail
            // 1444 is listed separately even though it is built through the detail 1 path.
            return new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderSarf),
                typeof(BancoBradescoCob400Detalhe1Sarf),
                typeof(BancoBradescoCob400Detalhe1444Sarf),
                typeof(BancoBradescoCob400Detalhe2Sarf),
                typeof(BancoBradescoCob400Detalhe3Sarf),
                typeof(BancoBradescoCob400Detalhe6Sarf),
                typeof(BancoBradescoCob400Detalhe7Sarf),
                typeof(BancoBradescoCob400TrailerSarf));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            // Header, details and trailer are built in file order, so their sequence numbers come
            // out consecutive.
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Sequence trace for two documents, the first with a detail 2 and the second without:
            // header 1, doc1 detail1 2, detail2 3, detail6 4, doc2 detail1 5, detail6 6, trailer
            // 7.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);

                // ObterRegistroDetalhe6 always returns a new record, so every document gets a
                // detail 6.
                var registroDetalhe6 = ObterRegistroDetalhe6(documento);
                if (registroDetalhe6 != null)
                    listaDeRegistros.Add(registroDetalhe6);
            }
        }

        private BancoBradescoCob400HeaderSarf ObterRegistroHeaderArquivo()
        {
            // Built first, so SequencialArquivo is 1 on a fresh instance. The company code has
            // spaces and symbols stripped. The company name is uppercased and has accents and
            // symbols removed.
            var header = new BancoBradescoCob400HeaderSarf
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()                
            };
            return header;
        }

        private BancoBradescoCob400Detalhe1Sarf ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            BancoBradescoCob400Detalhe1Sarf registroDetalhe1;

            // Detalhe1444Sarf is assignable to the detail 1 variable, so every field set below
            // applies to both variants. Only the 1444 variant carries the NF-e key.
            if (!documento.GerarRegistroNotaFiscalNaRemessa)
                registroDetalhe1 = new BancoBradescoCob400Detalhe1Sarf();
            else
                registroDetalhe1 = new BancoBradescoCob400Detalhe1444Sarf
                {
                    ChaveNfe = ObterChaveNfeSeNecessario(documento)
                };

            registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroDetalhe1.Aceite = documento.Aceito;
            // "1" when the bank issues the boleto, otherwise "2".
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
            registroDetalhe1.Cep = documento.Sacado.Cep.RemovaSimbolos().RemoverAcentos();
            // Default discount date is the due date, and only when a discount value exists;
            // otherwise it is empty. PreencherDesconto1 overwrites both this date and the value
            // when a remittance discount message is present.
            registroDetalhe1.DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            // Taken after the header's number and before ObterRegistroDetalhe2 and
            // ObterRegistroDetalhe6 take theirs, which keeps the numbers in file order.
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;

            // These run after the base fields on purpose: they overwrite discount date and value,
            // daily interest, and both instruction codes whenever a matching message exists.
            // Moving them above would let the defaults win.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Uses the key of the first attached invoice. A null list, an empty list or a null key
            // all give "".
            return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
        }

        private BancoBradescoCob400Detalhe2Sarf ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Skip(1) leaves the first remittance discount to detail 1, through
            // PreencherDesconto1. With discount messages A, B, C and D: A goes to detail 1, B
            // becomes discount 2, C becomes discount 3, and D is not written.
            var mensagens = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto
            && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();

            var mensagensDoTipo = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum)
            && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // Detail 2 exists only if there is a second discount or a fine, interest, protest or
            // other message.
            if (!mensagens.Any() && !mensagensDoTipo.Any())
                return null;

            // The sequence number is taken only after the early return, so documents without a
            // detail 2 leave no gap in the numbering.
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Sarf
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var desconto2 = mensagens.FirstOrDefault();
            if (desconto2 != null)
            {
                registroDetalhe2.DataDesconto2 = desconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += desconto2.Valor;
            }

            var desconto3 = mensagens.Skip(1).FirstOrDefault();
            if (desconto3 != null)
            {
                registroDetalhe2.DataDesconto3 = desconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = desconto3.Valor;
            }

            // Each message slot takes only the first message of its type, uppercased and stripped
            // of HTML tags. Slot 1 holds the fine, slot 2 interest, slot 3 protest and slot 4
            // other messages.
            var multa = mensagensDoTipo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
            && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var juros = mensagensDoTipo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
            && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var protesto = mensagensDoTipo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
            && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var outrasMensagens = mensagensDoTipo.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras
            && destinoMensagenm.Contains(x.DestinoEnum));
            if (outrasMensagens != null)
            {
                registroDetalhe2.Mensagem4 = outrasMensagens.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // Unlike detail 1, this always sends the document's own number, even when
            // ObterNossoNumero would send "0".
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Split('-')[0] keeps the part before the first hyphen, so "1234-5" becomes "1234". A
            // value with no hyphen is kept whole.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Must run after the account defaults above, because it overwrites agency, account and
            // digit.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        private BancoBradescoCob400Detalhe6Sarf ObterRegistroDetalhe6(DocumentoCobranca documento)
        {
            var registroDetalhe6 = new BancoBradescoCob400Detalhe6Sarf
            {
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                NossoNumero = ObterNossoNumero(documento),
                Carteira = documento.Carteira
            };
            registroDetalhe6.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            return registroDetalhe6;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Sarf registroDetalhe1, DocumentoCobranca documento)
        {
            // No guarantor record, or a guarantor without a name, leaves the field unset.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            var inscricao = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim();

            // The document number is left-padded to 15 characters and the uppercased name follows
            // it. For example, "12345678000190" and "ACME" give "012345678000190ACME". A missing
            // number gives fifteen zeros before the name.
            var cnpjCpf =
                string.IsNullOrEmpty(inscricao)
                    ? 0.ToString().PadLeft(15, '0')
                    : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            cnpjCpf += documento.SacadorAvalista.Nome?.EmMaiusculo();

            registroDetalhe1.SacadorAvalistaEComplemento = cnpjCpf;
        }

        /// <summary>
        /// Agency is replaced only when the flag is set and AgenciaCedente is non-empty. Account is
        /// replaced only when ContaCedente is also non-blank. The digit changes only when a hyphen
        /// is present: "98765-4" gives account "98765" and digit "4", while "98765" keeps the
        /// account's own digit.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Sarf registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            var contaCedente = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = contaCedente[0];
            if (contaCedente.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = contaCedente[1];
            }
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For action "01", when the bank issues the boleto or generates the number, "0" is
            // sent instead of the document's number. Every other case sends the document's number
            // with symbols removed. Detail 1 and detail 6 both use this.
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                        ? 0.ToString()
                        : documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Sarf registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var desconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto
                                                                   && destinoMensagenm.Contains(m.DestinoEnum));
            if (desconto == null)
                return;

            // The per-day bonus discount is filled only when the account enables discount per day
            // of anticipation and the message's instruction code equals
            // DescontoValorPorDiaCorrido. The value is formatted with two decimals ("N2") and then
            // passed through RemovaSimbolos.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
            }

            // Replaces the default set in ObterRegistroDetalhe1 with this message's date and
            // value. This first discount is the one ObterRegistroDetalhe2 skips.
            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Sarf registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
                                                                   && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagem == null)
                return;

            // Overrides the document's first instruction with "06" and puts the protest days in
            // the second. The "00" format gives at least two digits, so 5 becomes "05" and 120
            // stays "120".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagem.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Sarf registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
                                                                && destinoMensagenm.Contains(x.DestinoEnum));

            if (juros == null)
                return;

            // Replaces the document's JurosPorDia with the value of the first remittance interest
            // message.
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private static String ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Separators are kept even when a part is empty. For example, "RUA", "FLORES", "10",
            // an empty complement and "CENTRO" give "RUA FLORES, 10 - ,CENTRO". string.Concat
            // turns null parts into empty strings, and Trim removes only the outer whitespace.
            var enderecoCompleto = string.Concat(new string[]
            {
                documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ",",
                documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            }).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart();
            return enderecoCompleto;
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Sarf registroDetalhe1, DocumentoCobranca documento)
        {
            const string codigoSemMulta = "0";
            const string codigoComMulta = "2";
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
                                                                    && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            registroDetalhe1.PercentualMulta = mensagem.Percentual;
            // Code "2" when the percentage is above zero, otherwise "0". With no fine message,
            // both fields keep their defaults.
            registroDetalhe1.CodigoMulta = mensagem.Percentual > 0 ? codigoComMulta : codigoSemMulta;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            // Agency is the part before the hyphen, padded to 5; carteira is padded to 3. The
            // account has symbols removed and is padded to 7; a null account stays null and
            // contributes nothing to the string.
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var contaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // When the document names another beneficiary, its agency and account replace the
            // account's values. If ContaCedente has no hyphen, the digit becomes empty.
            // ObterRegistroDetalhe2 does it differently and keeps the account's own digit in that
            // case.
            if (documento.CendenteDifBoleto)
            {
                agencia = string.IsNullOrEmpty(documento.AgenciaCedente)
                        ? agencia
                        : documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0');

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var cedenteConta = documento.ContaCedente.Split('-');
                    contaDigito = string.Empty;
                    conta = cedenteConta[0].PadLeft(7, '0');
                    if (cedenteConta.Length > 1)
                    {
                        contaDigito = cedenteConta[1];
                    }
                }
            }

            // Built as a leading "0", then carteira padded to 3, agencia padded to 5, conta padded
            // to 7, then the digit. For example carteira "9", agencia "1234-5", conta "67890" and
            // digit "1" give "00090123400678901". A conta taken from documento.ContaCedente is
            // padded the same way.
            var identificacaoBanco = $"0{carteira}{agencia}{conta}{contaDigito}";
            return identificacaoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoBradescoCob400TrailerSarf ObterTrailer()
        {
            // Built last, so its sequence number equals the total count of records in the list,
            // the trailer included.
            var trailler = new BancoBradescoCob400TrailerSarf
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailler;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment means each call returns the next number starting from 1, and every
            // call uses up one number.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2", CPF to "1", and any other value to "0". The caller converts the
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
