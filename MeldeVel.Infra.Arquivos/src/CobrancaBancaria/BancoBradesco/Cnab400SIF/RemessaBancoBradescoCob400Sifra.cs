/*
 * Builds the records of a CNAB 400 collection remittance file for bank code 237 from the
 * collection account and its documents, to be written by a FileHelpers MultiRecordEngine. The two
 * overrides supply the engine and the ordered record list. That list holds one header, then for
 * each document a type-1 title record, an optional type-2 message record and an optional type-4
 * invoice-key record, and finally a trailer. Every record draws its sequence number from one
 * shared counter when it is built, so the build order fixes the numbering. Text values are
 * uppercased and stripped of accents and symbols before they go into the records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SIF.Registros;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SIF
{
    public class RemessaBancoBradescoCob400Sifra : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Used only as the threshold in the discount test: a discount value above zero makes the
        /// due date the discount limit date.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Shared record counter. It is advanced only through ObterSequencialRegistroNoArquivo, so
        /// on a new instance the header gets 1 and each later record gets the next number.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        #region Construtores

        /// <summary>
        /// Assigns the inherited layout object the matching Sifra layout for this remittance type.
        /// </summary>
        public RemessaBancoBradescoCob400Sifra()
        {
            LayoutBancario = new BancoBradescoCob400LayoutSifra();
        }

        #endregion

        /// <summary>
        /// The engine is given exactly these five record types, so every object in the list from
        /// CrieListaDeRegistros must be an instance of one of them.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderSifra),
                typeof(BancoBradescoCob400Detalhe1Sifra),
                typeof(BancoBradescoCob400Detalhe2Sifra),
                typeof(BancoBradescoCob400Detalhe4Sifra),
                typeof(BancoBradescoCob400TrailerSifra)
            );
        }

        /// <summary>
        /// The three steps must run in this order, because sequence numbers are taken as records
        /// are built. For one document with messages and an invoice, the numbers are header 1,
        /// title 2, messages 3, invoice 4, trailer 5.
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
            var registroDetalheHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroDetalheHeaderArquivo);
        }

        /// <summary>
        /// Records for a document are added right after each other, so the optional type-2 and
        /// type-4 records always follow their own type-1 record.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalheRegistroTitulo = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalheRegistroTitulo);

                // A null result means the document has no usable message, and no sequence number
                // is consumed in that case.
                var detalheRegistroMulta = ObterRegistroDetalhe2(documento);
                if (detalheRegistroMulta != null)
                    listaDeRegistros.Add(detalheRegistroMulta);

                var detalheRegistroNfe = ObterRegistroDetalhe4(documento);
                if (detalheRegistroNfe != null)
                    listaDeRegistros.Add(detalheRegistroNfe);

            }
        }

        /// <summary>
        /// Only the first invoice is sent. A document without invoices yields null before the
        /// counter is touched, so the numbering stays contiguous.
        /// </summary>
        private BancoBradescoCob400Detalhe4Sifra ObterRegistroDetalhe4(DocumentoCobranca documento)
        {
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal == null)
                return null;

            var detalheRegistroNfe = new BancoBradescoCob400Detalhe4Sifra
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                StatusDaNota = "01",
                TipoDaNota = "01",
                ChaveAcesso = notaFiscal.Chave
            };
            return detalheRegistroNfe;
        }

        private BancoBradescoCob400Detalhe2Sifra ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Only these types, plus up to three discount messages, can fill the eight slots.
            // Entries go in a fixed order: discounts first, then fine, interest, protest and other.
            var tiposDeMensagens = new List<TipoMensagemEnum>
                {
                    TipoMensagemEnum.Multa,
                    TipoMensagemEnum.Juros,
                    TipoMensagemEnum.Protesto,
                    TipoMensagemEnum.Outras
                };

            // Only messages bound for the remittance, alone or together with the slip, are taken.
            // Messages with any other destination are ignored here and in the Preencher methods.
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Up to three discount messages are kept in their original order. For every other type
            // only the first match is taken further down.
            var mensagensDesconto = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (!mensagensDesconto.Any() && !mensagens.Any())
                return null;

            // Each collected text is uppercased and stripped of HTML tags. At most seven strings
            // can be collected: three discounts plus one each of fine, interest, protest and
            // other.
            var mensagem = new List<string>();

            var mensagemDesconto1 = mensagensDesconto.FirstOrDefault();
            if (mensagemDesconto1 != null)
            {
                mensagem.Add(mensagemDesconto1.Descricao.EmMaiusculo().RemoverTagHtml());
            }

            var mensagemDesconto2 = mensagensDesconto.Skip(1).FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                mensagem.Add(mensagemDesconto2.Descricao.EmMaiusculo().RemoverTagHtml());
            }

            var mensagemDesconto3 = mensagensDesconto.Skip(2).FirstOrDefault();
            if (mensagemDesconto3 != null)
            {
                mensagem.Add(mensagemDesconto3.Descricao.EmMaiusculo().RemoverTagHtml());
            }

            var mensagemMulta = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
            {
                mensagem.Add(mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml());
            }

            var mensagemJuros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
            {
                mensagem.Add(mensagemJuros.Descricao.EmMaiusculo().RemoverTagHtml());
            }

            var mensagemProtesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
            {
                mensagem.Add(mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml());
            }

            var mensagemOutras = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemOutras != null)
            {
                mensagem.Add(mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml());
            }

            if (!mensagem.Any())
                return null;

            // The counter is advanced only once a record will really be returned. The list is
            // spread over the slots in order, so with two discounts and one fine, slots 1 to 3 are
            // filled and slots 4 to 8 are empty strings.
            var detalheRegistroMulta = new BancoBradescoCob400Detalhe2Sifra
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                Mensagem1 = ObterMensagem(mensagem, 1),
                Mensagem2 = ObterMensagem(mensagem, 2),
                Mensagem3 = ObterMensagem(mensagem, 3),
                Mensagem4 = ObterMensagem(mensagem, 4),
                Mensagem5 = ObterMensagem(mensagem, 5),
                Mensagem6 = ObterMensagem(mensagem, 6),
                Mensagem7 = ObterMensagem(mensagem, 7),
                Mensagem8 = ObterMensagem(mensagem, 8)
            };
            return detalheRegistroMulta;
        }

        /// <summary>
        /// The slot index starts at 1. For example, with three strings, index 3 returns the third
        /// and index 4 returns "", so slots past the list's end never throw.
        /// </summary>
        private string ObterMensagem(List<string> mensagens, int indice)
        {
            return mensagens.Count < indice ? "" : mensagens[indice - 1];
        }

        /// <summary>
        /// The initializer sets defaults first. The three Preencher calls run afterwards and may
        /// overwrite the discount, interest and instruction fields from the document's messages.
        /// </summary>
        private BancoBradescoCob400Detalhe1Sifra ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // NumeroNotaFiscal uses the first invoice's number, or else the document number up to
            // its first space. For example, "123 A" gives "123".
            var registroDetalheTitulo = new BancoBradescoCob400Detalhe1Sifra
            {
                CodigoDoBanco = "237",
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                Aceite = documento.Aceito,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
                TelefoneSacado = documento.Sacado.Telefone.RemovaSimbolos(),
                Uf = documento.Sacado.Uf?.EmMaiusculo(),
                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroNotaFiscal = documento.NotasFiscais?.FirstOrDefault()?.Numero ?? documento.NumeroDocumento.Split(' ')[0]
            };

            // When a qualifying discount message exists, its date and value replace the due-date
            // limit and the ValorDesconto set above.
            PreencherDesconto1(registroDetalheTitulo, documento);
            PreencherJuros(registroDetalheTitulo, documento);
            PreencherProtesto(registroDetalheTitulo, documento);
            return registroDetalheTitulo;
        }

        /// <summary>
        /// Sends "0" only on action "01" when the bank issues the slip or generates the number. In
        /// every other case the document's own number is sent with its symbols removed.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ? 0.ToString() : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Uses the first discount message with a remittance destination. Its date is written as
        /// ddMMyy, so 5 March 2024 becomes "050324".
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Sifra registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemDesconto1 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));

            if (mensagemDesconto1 == null)
                return;

            registroDetalhe1.DataLimiteDesconto = mensagemDesconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto1.Valor;
        }

        /// <summary>
        /// A protest message switches instruction 1 to "06" and puts the days in instruction 2 as
        /// two digits. For example, 5 days becomes "05", replacing the document's own instruction
        /// codes.
        /// </summary>
        private void PreencherProtesto(BancoBradescoCob400Detalhe1Sifra registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemProtesto == null)
                return;

            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00");
        }

        /// <summary>
        /// The first interest message's value replaces the per-day interest taken from the
        /// document.
        /// </summary>
        private void PreencherJuros(BancoBradescoCob400Detalhe1Sifra registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemJuros == null)
                return;

            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        /// <summary>
        /// Joins the parts as "TYPE STREET, NUMBER - COMPLEMENT,DISTRICT", with each part
        /// uppercased and stripped of accents and symbols. An absent part leaves its separators in
        /// place, and the final trim removes only the outer spaces.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto = 
                documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                               " " +
                               documento?.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                               ", "+
                               documento?.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                               " - " +
                               documento?.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() +
                               "," +
                               documento?.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(); ;
            enderecoCompleto = enderecoCompleto.Trim();

            enderecoCompleto = enderecoCompleto.TrimStart();
            return enderecoCompleto;
        }

        /// <summary>
        /// By default the agency, carteira, account and digit come from the account holder's
        /// current account. The agency keeps only the text before "-", so "1234-5" becomes "01234".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');

             
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos()
                .PadLeft(7, '0');
            var contaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // When the flag is set, a non-empty agency or account on the document replaces the
            // account-holder values. An account of "12345-6" gives "0012345" with digit "6", and
            // one without a hyphen leaves the digit empty.
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contas = documento.ContaCedente.Split('-');
                    contaDigito = string.Empty;
                    conta = contas[0].RemovaSimbolos().PadLeft(7, '0');
                    if (contas.Length > 1)
                    {
                        contaDigito = contas[1];
                    }
                }
            }
            // The layout is "0", then 3-digit carteira, 5-digit agency, 7-digit account and the
            // check digit. For example, carteira "9", agency "1234-5", account "12345" and digit
            // "6" give "00090123400123456". An account taken from the document is cleaned and
            // padded the same way as the account-holder account.
            return "0" + carteira + agencia + conta + contaDigito;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroDetalheTrailler = ObterTrailer();
            listaDeRegistros.Add(registroDetalheTrailler);
        }

        /// <summary>
        /// Built last, so its sequence number is the total count of records in the list, the
        /// trailer included.
        /// </summary>
        private BancoBradescoCob400TrailerSifra ObterTrailer()
        {
            var registroDetalheTrailler = new BancoBradescoCob400TrailerSifra
                {
                    SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
                };

            return registroDetalheTrailler;
        }

        /// <summary>
        /// Built first by CrieListaDeRegistros, so on a new instance it takes sequence number 1.
        /// The generation date is the current local date.
        /// </summary>
        private BancoBradescoCob400HeaderSifra ObterRegistroHeaderArquivo() => new BancoBradescoCob400HeaderSifra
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
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
        };

        /// <summary>
        /// Pre-increment returns the new value, so the first call on a new instance returns 1.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps CNPJ to "2", CPF to "1" and any other value to "0". The caller converts the string
        /// to an int for the payer registration type.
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
