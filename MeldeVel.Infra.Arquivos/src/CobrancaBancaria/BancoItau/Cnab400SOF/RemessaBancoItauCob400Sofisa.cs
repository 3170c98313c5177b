/*
 * Builds a Banco Sofisa CNAB400 remittance from the collection account's documents for the engine
 * set up by the base class. CrieListaDeRegistros adds a header, then for each document a main
 * detail line and, when the account action is title entry and qualifying messages exist, a message
 * line, and finally a trailer. Every record draws its number from one instance counter,
 * ObterSequencialRegistroNoArquivo, at the moment it is built, so building order sets the
 * numbering. Detail filling runs in a fixed order because later steps read or overwrite values
 * written earlier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF
{
    /// <summary>
    /// Turns ContaCorrenteCobranca, supplied by the base class, into Sofisa record objects; the
    /// layout assigned in the constructor identifies the format.
    /// </summary>
    public class RemessaBancoItauCob400Sofisa : BaseGerarArquivoRemessaCobranca
    {
        public RemessaBancoItauCob400Sofisa()
        {
            LayoutBancario = new BancoItauCob400LayoutSofisa();
        }

        /// <summary>
        /// Last sequence number handed out; it starts at 0 for a new instance and only
        /// ObterSequencialRegistroNoArquivo increments it.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Action code for entering titles; it gates the message line and the our-number branch,
        /// and it is also written as the header service type.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";

        #region Overrides of RemessaAbstract

        /// <summary>
        /// Registers every record type the list may hold so the multi-record engine can write each
        /// object with its own layout.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
            typeof(BancoItauCob400HeaderSofisa),
            typeof(BancoItauCob400Detalhe1Sofisa),
            typeof(BancoItauCob400Detalhe1Sofisa444),
            typeof(BancoItauCob400Detalhe2Sofisa),
            typeof(BancoItauCob400Detalhe4Sofisa),
            typeof(BancoItauCob400TrailerSofisa));
        #endregion

        /// <summary>
        /// The order of the three calls fixes the sequence numbers: header 1, details in document
        /// order, trailer last. With two documents where only the first has messages, the numbers
        /// are header 1, detail 2, message 3, detail 4, trailer 5.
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
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The main detail line is numbered before its message line, which keeps each message
            // line right after its document.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);

                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoItauCob400Detalhe2Sofisa ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Returning before any counter use means a skipped message line consumes no sequence
            // number.
            if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo) return null;

            var tiposDeMensagens = new List<TipoMensagemEnum>()
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Keeps multa, juros, protest and other messages meant for the remittance or for both
            // boleto and remittance, in their original order.
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum)
                                                           && destinoMensagenm.Contains(x.DestinoEnum)
                                                           ).ToList();

            if (!mensagens.Any()) return null;

            var mensagemStr = new List<string>();
            // Accents and HTML tags are removed and text is upper-cased before the messages are
            // placed in the fixed 40-column fields.
            mensagens.ForEach(m =>
            {
                mensagemStr.Add(m.Descricao.RemoverAcentos().EmMaiusculo().RemoverTagHtml());
            });

            // At most five messages fit; the sixth and later ones are dropped.
            var detalhe2 = new BancoItauCob400Detalhe2Sofisa()
            {
                Mensagem1 = ObterMensagem(mensagemStr, 1),
                Mensagem2 = ObterMensagem(mensagemStr, 2),
                Mensagem3 = ObterMensagem(mensagemStr, 3),
                Mensagem4 = ObterMensagem(mensagemStr, 4),
                Mensagem5 = ObterMensagem(mensagemStr, 5),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return detalhe2;
        }
        
        private string ObterMensagem(List<string> mensagens, int indice)
        {
            // indice is 1-based, and a missing position gives an empty string; with three
            // messages, slots 4 and 5 are empty.
            return mensagens.Count < indice ? string.Empty : mensagens[indice - 1];
        }

        private BancoItauCob400Detalhe1Sofisa ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Null falls back to "4", but an empty or blank value stays empty after Trim.
            var carteira = ContaCorrenteCobranca.OutrasInformacoes2?.Trim() ?? "4";

            // The subclass with the note key is chosen by the document flag; the cast lets both
            // branches share the base type.
            var detalhe1 = documento.GerarRegistroNotaFiscalNaRemessa
                ? (BancoItauCob400Detalhe1Sofisa)
                new BancoItauCob400Detalhe1Sofisa444
                {
                    ChaveNfe = ObterChaveNfeSeNecessario(documento)
                }
                : new BancoItauCob400Detalhe1Sofisa();

            detalhe1.EmpresaTipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao); // 2
            detalhe1.EmpresaInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(); // 14
            // Banco must be set before PreencherNossoNumeroDeAcordoComOBanco, which branches on
            // it.
            detalhe1.Banco = ObterCodigoBanco(documento);//3
            detalhe1.Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos(); // 4
            detalhe1.Ocorrencia = ContaCorrenteCobranca.AcaoRemessa; //2
            detalhe1.Aceite = documento.Aceito; //1
            detalhe1.CodigoDaCarteira = carteira; // 1
            detalhe1.Instrucao1 = documento.CodigoInstrucao1;
            detalhe1.Instrucao2 = documento.CodigoInstrucao2;
            detalhe1.SeuNumero = documento.NumeroControle;
            detalhe1.DataEmissao = documento.DataDocumento;
            detalhe1.DataVencimento = documento.DataVencimento;
            // Spaces become hyphens, for example "NF 123" is written as "NF-123".
            detalhe1.NumeroDocumento = documento.NumeroDocumento.Replace(" ", "-");
            detalhe1.ValorDoTitulo = documento.ValorDocumento;
            detalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao);
            detalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            detalhe1.NomePagador = documento.Sacado.Nome.RemovaSimbolos().RemoverAcentos().EmMaiusculo();
            detalhe1.Endereco = ObterEnderecoCompletoDoSacado(documento).RemovaSimbolos().RemoverAcentos().EmMaiusculo();
            detalhe1.Bairro =  documento.Sacado.BairroDoFavorecido.RemovaSimbolos().RemoverAcentos().EmMaiusculo();
            detalhe1.Cep = documento.Sacado.Cep.RemovaSimbolos().RemoverAcentos();

            detalhe1.Cidade = documento.Sacado.Cidade.RemovaSimbolos().RemoverAcentos().EmMaiusculo();
            detalhe1.Estado = documento.Sacado.Uf.RemoverAcentos().EmMaiusculo();
            detalhe1.Especie = documento.TipoDocumento;
            // Numbered after the fields are set but before the helpers below, none of which touch
            // the counter.
            detalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();

            // Order matters: PreencherProtestoPadrao replaces Instrucao1 set above, and
            // PreencherInstrucaoProtestoBaixaNegativacao runs last so its days value wins over the
            // protest message's days.
            PreencherNossoNumeroDeAcordoComOBanco(documento, detalhe1);
            PreencherDesconto1(detalhe1, documento);
            PreencherProtestoPadrao(detalhe1, documento);
            PreencherJurosMulta(detalhe1, documento);
            PreencherInstrucaoProtestoBaixaNegativacao(documento, detalhe1);

            return detalhe1;
        }

        private void PreencherNossoNumeroDeAcordoComOBanco(DocumentoCobranca documento,
            BancoItauCob400Detalhe1Sofisa registroDetalhe1)
        {
            // For title entry only NossoMumeroCorrespondente is set and NossoNumero keeps its
            // default.
            if (ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaTitulo)
            {
                // For bank "341" the last character of the symbol-free number is dropped, so
                // 123456789 becomes 12345678; this requires at least one character, since
                // Substring with length -1 throws.
                var numeroCorrespondente =
                    registroDetalhe1.Banco == "341"
                        ? documento.NossoNumero.RemovaSimbolos()
                            .Substring(0, documento.NossoNumero.RemovaSimbolos().Length - 1)
                        : documento.NossoNumero.RemovaSimbolos();

                // When the bank prints the boleto or generates the number, the correspondent
                // number is left null.
                string nossoNumeroCorrespondente = (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero)
                    ? null
                    : numeroCorrespondente;

                registroDetalhe1.NossoMumeroCorrespondente = nossoNumeroCorrespondente;
            }
            else
            {
                // For "341" the stored correspondent number is preferred, with NossoNumero as
                // fallback when it is null or empty.
                var nossoNumero = registroDetalhe1.Banco == "341"
                    ? !string.IsNullOrEmpty(documento.NossoNumeroCorrespondente)
                        ? documento.NossoNumeroCorrespondente.RemovaSimbolos()
                        : documento.NossoNumero.RemovaSimbolos()
                    : documento.NossoNumero.RemovaSimbolos();

                var numeroCorrespondente = registroDetalhe1.Banco == "341"
                    ? documento.NossoNumero.RemovaSimbolos()
                        .Substring(0, documento.NossoNumero.RemovaSimbolos().Length - 1)
                    : documento.NossoNumeroCorrespondente.RemovaSimbolos();

                // Leading zeros are trimmed here and restored by the fields' '0' alignment, so
                // "000123" ends as 000000123 in nine columns.
                registroDetalhe1.NossoNumero = nossoNumero?.TrimStart('0');
                registroDetalhe1.NossoMumeroCorrespondente = numeroCorrespondente?.TrimStart('0');
            }
        }

        private void PreencherDesconto1(BancoItauCob400Detalhe1Sofisa registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Only the first qualifying discount message is used; with none, the discount fields
            // keep their defaults.
            var mensagem = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto
                                                                   && destinoMensagenm.Contains(m.DestinoEnum));
            if (mensagem == null) return;
            registroDetalhe1.DataLimiteDesconto = mensagem.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagem.Valor;
        }

        private string ObterCodigoBanco(DocumentoCobranca documento)
        {
            // Uses string Equals, so it throws when the document's wallet is null; any wallet
            // other than "109" maps to "637".
            return documento.Carteira.Equals("109") ? "341" : "637";
        }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Uses only the first note; a null list, no notes or a null key gives "", and PadLeft
            // does not shorten a key longer than 44.
            return documento.NotasFiscais?.FirstOrDefault()?.Chave?.PadLeft(44, '0') ?? "";
        }

        private void PreencherProtestoPadrao(BancoItauCob400Detalhe1Sofisa registroDetalhe1,
            DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
                                                                   && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;

            // Replaces any Instrucao1 copied from the document whenever a protest message exists:
            // "35" for business days, otherwise "34".
            var instrucao1 = documento.ProtestoDiasUteis ? "35" : "34";
            registroDetalhe1.Instrucao1 = instrucao1;
            registroDetalhe1.DiasProtestoDevolucao = mensagem.DiasAplicar.ToString();
        }

        /// <summary>
        /// Three checks run in turn and each match overwrites DiasProtestoDevolucao. For example,
        /// codes "34" and "02" with DiasProtesto 5, DiasParaBaixaDevolucao 30 and no protest
        /// message first write 5, then 30. The checks read the document's original instruction
        /// codes, not the record's Instrucao1.
        /// </summary>
        private static void PreencherInstrucaoProtestoBaixaNegativacao(DocumentoCobranca documento,
                    BancoItauCob400Detalhe1Sofisa registroDetalhe1)
        {
            var instrucoes = new List<string> { "34", "35" };

            // Applies only when the document has no protest message flag, so protest-message days
            // from PreencherProtestoPadrao are otherwise replaced only by the later rules.
            if (!documento.MensagemDeProtesto && documento.DiasProtesto > 0 &&
                (instrucoes.Contains(documento.CodigoInstrucao1 ?? "") ||
                 instrucoes.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                registroDetalhe1.DiasProtestoDevolucao = documento.DiasProtesto.ToString();
            }

            var instrucoesBaixa = new List<string> { "02", "03" };

            if (documento.DiasParaBaixaDevolucao > 0 &&
                (instrucoesBaixa.Contains(documento.CodigoInstrucao1 ?? "") ||
                 instrucoesBaixa.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                registroDetalhe1.DiasProtestoDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }

            var instrucoesProtestoDiasUteis = new List<string> { "66" };

            if (documento.DiasProtesto > 0 &&
                (instrucoesProtestoDiasUteis.Contains(documento.CodigoInstrucao1 ?? "") ||
                 instrucoesProtestoDiasUteis.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                registroDetalhe1.DiasProtestoDevolucao = documento.DiasProtesto.ToString();
            }
        }

        private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            // string.Concat treats null parts as empty and Trim only clears the ends, so a missing
            // middle part leaves a double space, as in "RUA A  FUNDOS".
            return string.Concat(new[]
            {
                documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            }).Trim();
        }

        private void PreencherJurosMulta(BancoItauCob400Detalhe1Sofisa registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>()
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Only the first multa message meant for the remittance counts.
            var multa = documento.Mensagens.FirstOrDefault(f =>
                    f.TipoEnum == TipoMensagemEnum.Multa
                    && destinoMensagenm.Contains(f.DestinoEnum)
            );

            if (multa != null)
            {
                registroDetalhe1.CodigoMulta = multa.CodigoInstrucao;
                // Formatted with two digits, so 5 becomes "05".
                registroDetalhe1.DiasAplicarMulta = multa.DiasAplicar.ToString("00");
                // A percentage uses two decimals with separators removed, e.g. 2.5 becomes
                // "250"; an amount also uses two, e.g. 10.5 becomes "1050".
                registroDetalhe1.PercentualMulta =
                    multa.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>()
                        ? multa.Percentual.ToString("N2").RemoveCharacter(",.", "")
                        : multa.Valor.ToString("N2").RemoveCharacter(",.", "");
            }
            else
            {
                // No multa message gives code "0", written as 000.
                registroDetalhe1.CodigoMulta = "0";
            }

            var mensagem = documento.Mensagens.FirstOrDefault(f =>
                    f.TipoEnum == TipoMensagemEnum.Juros
                    && destinoMensagenm.Contains(f.DestinoEnum)
            );

            if (mensagem != null)
            {
                // Without a juros message ValorJurosDia stays at its default of zero.
                registroDetalhe1.ValorJurosDia = mensagem.Valor;
            }
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Must be built after all other records so its sequence number equals the record count.
        /// </summary>
        private BancoItauCob400TrailerSofisa ObterTrailer()
        {
            var trailler = new BancoItauCob400TrailerSofisa
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
            };


            return trailler;
        }

        private BancoItauCob400HeaderSofisa ObterRegistroHeaderArquivo()
        {
            // Looks for a custom field on the first document whose name matches
            // CampoNomeCedenteRemessa ignoring case; with no documents or no match it yields null.
            var nomeCedente = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault()
                ?.MeusCampos.FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa
                    .EmMaiusculo())?.Valor;

            // A non-empty custom value is upper-cased; otherwise the account holder's name is
            // used.
            string nome = !string.IsNullOrEmpty(nomeCedente?.ToString())
                ? nomeCedente?.ToString()?.EmMaiusculo()
                : ContaCorrenteCobranca.Cedente.Nome;

            var registroHeader = new BancoItauCob400HeaderSofisa
            {
                Banco = "637",
                NomeDoBanco = "BANCO SOFISA SA",
                CodigoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = AcaoRemessaEntradaTitulo,
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            };
            return registroHeader;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Increments before returning, so the first call gives 1.
            var num = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = num;
            return num;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Any other inscription kind gives "0", which the two-column fields write as 00; CNPJ
            // becomes 02 and CPF 01.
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
