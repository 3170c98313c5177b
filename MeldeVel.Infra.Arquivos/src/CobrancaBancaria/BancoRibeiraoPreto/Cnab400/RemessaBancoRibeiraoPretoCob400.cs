/*
 * Builds the records of a CNAB 400 bank-collection remittance file for the account in
 * ContaCorrenteCobranca. The list is built in this order: one header, then for each collection
 * document a transaction record followed by optional message, electronic-invoice and guarantor
 * records, then one trailer. FileHelpers' MultiRecordEngine writes that list. Every record gets
 * its sequence number from ObterSequenciaRegistro at the moment it is built. Records are built in
 * the same order they are added, so each number matches the record's position in the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRibeiraoPreto.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRibeiraoPreto.Cnab400
{
    public class RemessaBancoRibeiraoPretoCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Its string form "0" fills Moeda when no currency is configured, and NossoNumero when the
        /// bank assigns the number.
        /// </summary>
        private const int Zero = 0;

        /// <summary>
        /// Running record counter shared by every builder below. It starts at the int default of
        /// zero, so the header of the first list built by an instance gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        /// <summary>
        /// Assigns this bank's layout object to the base class's LayoutBancario.
        /// </summary>
        public RemessaBancoRibeiraoPretoCob400(){ LayoutBancario = new RibeiraoPretoCob400Layout(); }

        /// <summary>
        /// The engine can write only objects of these six record types, so every object added to
        /// the list must be one of them.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(new[]
        {
            typeof(RibeiraoPretoCob400Header), typeof(RibeiraoPretoCob400RegistroNFE), typeof(RibeiraoPretoCob400RegistroTransacao),
            typeof(RibeiraoPretoCob400RegistroMensagem), typeof(RibeiraoPretoCob400RegistroSacador),
            typeof(RibeiraoPretoCob400Trailer)
        });


        /// <summary>
        /// The order of the three calls is the order of the lines in the file. The trailer comes
        /// last so that its sequence number follows every other record's.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailer(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Optional records are appended right after their document's transaction record, so
            // each document's records stay together in the file.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registro = ObterRegistroTransacao(documento);
                listaDeRegistros.Add(registro);

                var mensagem = ObterRegistroMensagem(documento);
                if (mensagem != null) listaDeRegistros.Add(mensagem);

                var nfe = ObterRegistroNotaFiscalEletronica(documento);
                if (nfe != null) listaDeRegistros.Add(nfe);

                var sacador = ObterRegistroSacador(documento);
                if (sacador != null) listaDeRegistros.Add(sacador);
            }
        }

        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            var trailer = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private RibeiraoPretoCob400Header ObterRegistroHeaderArquivo()
        {
            // With a fresh counter the header's NumeroSequencial is "1"; the company name is
            // upper-cased with accents and symbols removed.
            var registroHeader =
                new RibeiraoPretoCob400Header
                {
                    CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
                    NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    CodigoBanco = "741",
                    NomeBanco = "Banco Ribeirao Preto".EmMaiusculo().RemoverAcentos(),
                    DataGravacao = DateTime.Today,
                    NumeroSequencial = ObterSequenciaRegistro()
                };
            return registroHeader;
        }

        private object ObterRegistroMensagem(DocumentoCobranca documento)
        {
            // Documents whose boleto is issued by the bank get no message record.
            if (documento.BancoEmiteBoleto) return null;

            var tipoDeMensagens =
                new List<TipoMensagemEnum>
                {
                    TipoMensagemEnum.Multa,
                    TipoMensagemEnum.Juros,
                    TipoMensagemEnum.Protesto,
                    TipoMensagemEnum.Outras
                };

            var destinoMensagem =
                new List<DestinoMensagenEnum>
                {
                    DestinoMensagenEnum.BoletoERemessa,
                    DestinoMensagenEnum.Remessa
                };

            // Only fine, interest, protest and other messages meant for the remittance pass this
            // filter.
            var mensagens =
                documento
                    .Mensagens
                    .Where(x => tipoDeMensagens.Contains(x.TipoEnum)
                                && destinoMensagem.Contains(x.DestinoEnum))
                    .ToList();

            // This returns before the counter is touched, so a skipped message record leaves no
            // gap in the numbering.
            if (!mensagens.Any()) return null;

            var registro =
                new RibeiraoPretoCob400RegistroMensagem
                {
                    NumeroSequencial = ObterSequenciaRegistro()
                };

            // Each kind fills a fixed slot: fine in 1, interest in 2, protest in 3, other in 4.
            // Only the first match of each kind is used.
            var multa = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
                                                      && destinoMensagem.Contains(x.DestinoEnum));
            if (multa != null) registro.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverTagHtml();

            var juros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
                                                      && destinoMensagem.Contains(x.DestinoEnum));
            if (juros != null) registro.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverTagHtml();

            var protesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
                                                         && destinoMensagem.Contains(x.DestinoEnum));
            if (protesto != null) registro.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverTagHtml();

            var outras = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras
                                                       && destinoMensagem.Contains(x.DestinoEnum));
            if (outras != null) registro.Mensagem4 = outras.Descricao.EmMaiusculo().RemoverTagHtml();

            return registro;
        }

        private object ObterRegistroNotaFiscalEletronica(DocumentoCobranca documento)
        {
            // Both null returns come before ObterSequenciaRegistro, so a document without invoices
            // consumes no sequence number.
            if (!documento.GerarRegistroNotaFiscalNaRemessa) return null;

            var primeiraNotaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (primeiraNotaFiscal == null) return null;

            // Value, issue date and access key are taken only from the first invoice. The second
            // and third contribute just their numbers, and any further invoices are ignored.
            var registro = new RibeiraoPretoCob400RegistroNFE()
            {
                CodigoRegistro = "4",
                NumeroSequencial = ObterSequenciaRegistro(),
                NotaFiscal1 = primeiraNotaFiscal.Numero,
                ValorNotaFiscal1 = primeiraNotaFiscal.ValorNota.ToString(),
                DataEmissaoNota1 = primeiraNotaFiscal.DataEmissao,
                ChaveAcessoNota1 = primeiraNotaFiscal.Chave,
            };

            var segundaNotaFiscal = documento.NotasFiscais.Skip(1).FirstOrDefault();
            if (segundaNotaFiscal == null) return registro;

            registro.NotaFiscal2 = segundaNotaFiscal.Numero;

            var terceiraNotaFiscal = documento.NotasFiscais.Skip(2).FirstOrDefault();
            if (terceiraNotaFiscal == null) return registro;

            registro.NotaFiscal3 = terceiraNotaFiscal.Numero;

            return registro;
        }

        private RibeiraoPretoCob400RegistroTransacao ObterRegistroTransacao(DocumentoCobranca documento)
        {
            // Fields taken straight from the document here can be overwritten by the Preencher
            // calls that follow. For example, a document with a discount value but no discount
            // message gets its due date as DataDesconto, formatted ddMMyy. A document with no
            // discount gets an empty date.
            var registro =
                new RibeiraoPretoCob400RegistroTransacao
                {
                    CodigoEmpresa = documento.CodigoConvenio.RemovaEspacos(),
                    Aceite = documento.Aceito,
                    IdentificaoInscricaoEmpresa = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                    NumeroInscricaoEmpresa = documento.Cedente.CnpjCpf?.RemovaSimbolos(),
                    CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                    Instrucao1 = documento.CodigoInstrucao1,
                    Instrucao2 = documento.CodigoInstrucao2,
                    SeuNumero = documento.NumeroControle,
                    NossoNumero = ObterNossoNumero(documento),
                    DataEmissao = documento.DataDocumento,
                    DataVencimento = documento.DataVencimento,
                    ValorDoTitulo = documento.ValorDocumento,
                    IdentificacaoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                    NumeroInscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                    NomeSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    Logradouro = ObterEnderecoCompletoSacado(documento),
                    Cep = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos(),
                    Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    Estado = documento.Sacado.Uf?.EmMaiusculo(),
                    DataDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                    ValorDesconto = documento.ValorDesconto,
                    Especie = documento.TipoDocumento,
                    NumeroSequencial = ObterSequenciaRegistro(),
                    JurosDia = documento.JurosPorDia,
                    Abatimento = documento.ValorAbatimento,
                    Carteira = ContaCorrenteCobranca.Carteira.Tipo,
                    CodigoBanco = "741",
                    Moeda = string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes2)
                        ? Zero.ToString()
                        : ContaCorrenteCobranca.OutrasInformacoes2
                };

            // These steps run after the initializer, so data from the document's messages replaces
            // the defaults set above. PreencherProtesto reads Instrucao1 and Instrucao2 as the
            // initializer left them.
            PreencherDesconto1(registro, documento);
            PreencherMulta(registro, documento);
            PreencherJuros(registro, documento);
            PreencherProtesto(registro, documento);
            PreencherSacadorAvalista(registro, documento);

            return registro;
        }

        private static void PreencherDesconto1(RibeiraoPretoCob400RegistroTransacao registroTransacao,
            DocumentoCobranca documento)
        {
            // Only the first Desconto message meant for the remittance is used; its date and value
            // replace the due-date default chosen in ObterRegistroTransacao.
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var desconto =
                documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto
                                                        && destinoMensagenm.Contains(m.DestinoEnum));

            if (desconto == null) return;

            registroTransacao.DataDesconto = desconto.Data.ToString("ddMMyy");
            registroTransacao.ValorDesconto = desconto.Valor;
        }

        private void PreencherMulta(RibeiraoPretoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var multa =
                documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
                                                        && destinoMensagenm.Contains(x.DestinoEnum));

            // Without a fine message, the code of TipoMultaEnum.NaoTemMulta is written, and the
            // rate and days fields keep their record defaults.
            if (multa == null)
            {
                registroTransacao.CodigoMulta = TipoMultaEnum.NaoTemMulta.To<int>().ToString();
            }
            else
            {
                // The message's instruction code is the fine code. When it equals
                // TipoMultaEnum.Percentual, the percentage is formatted with four decimals;
                // otherwise the fixed value is formatted with two. Either result is passed through
                // RemovaSimbolos.
                registroTransacao.CodigoMulta = multa.CodigoInstrucao;
                registroTransacao.ValorOuTaxaDeMulta = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>()
                    ? multa.Percentual.ToString("N4").RemovaSimbolos()
                    : multa.Valor.ToString("N2").RemovaSimbolos();

                // Padded to two digits, so 5 days becomes "05".
                registroTransacao.DiasParaAplicarMulta = multa.DiasAplicar.ToString("00");
            }
        }

        private void PreencherJuros(RibeiraoPretoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
                                                                && destinoMensagenm.Contains(x.DestinoEnum));

            // Without a Juros message, the JurosPorDia value from the document stays in place.
            if (juros == null) return;

            registroTransacao.JurosDia = juros.Valor;
        }

        private void PreencherProtesto(RibeiraoPretoCob400RegistroTransacao registroTransacao, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            const string codigoEntregaCartorio = "94";
            const string codigoEntregaEmailSMS = "10";
            // Either code already in Instrucao1 blocks a second one from being written into
            // Instrucao2.
            var codigosProtestos = new List<string> { codigoEntregaEmailSMS, codigoEntregaCartorio };

            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
                                                                   && destinoMensagenm.Contains(x.DestinoEnum));

            // No protest message means "10" goes into the first empty instruction slot; a protest
            // message means "94" instead. Example: Instrucao1 "06", Instrucao2 empty and a protest
            // message present give Instrucao2 = "94". If Instrucao1 is already "10", nothing
            // changes. If both slots are filled, nothing changes either.
            if (protesto == null)
            {
                if (string.IsNullOrEmpty(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao1 = codigoEntregaEmailSMS;
                }
                else if (string.IsNullOrEmpty(registroTransacao.Instrucao2)
                         && !codigosProtestos.Contains(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao2 = codigoEntregaEmailSMS;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao1 = codigoEntregaCartorio;
                }
                else if (string.IsNullOrEmpty(registroTransacao.Instrucao2)
                         && !codigosProtestos.Contains(registroTransacao.Instrucao1))
                {
                    registroTransacao.Instrucao2 = codigoEntregaCartorio;
                }

                // Protest days are written only when a protest message exists, padded to two
                // digits.
                registroTransacao.DiasParaProtesto = protesto.DiasAplicar.ToString("00");
            }
        }

        private void PreencherSacadorAvalista(RibeiraoPretoCob400RegistroTransacao registroTransacao,
            DocumentoCobranca documento)
        {
            // A guarantor without a name leaves SacadorOuAvalista at its record default.
            if (documento.SacadorAvalista?.Nome == null) return;

            registroTransacao.SacadorOuAvalista =
                documento.SacadorAvalista?.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// CPF maps to "1", CNPJ to "2", and any other inscription type to "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                default:
                    return "0";
            }
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For a new-entry action ("01"), a document whose boleto or our-number comes from the
            // bank is sent with "0". Every other case sends the document's number through
            // RemovaSimbolos.
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero)
                && ContaCorrenteCobranca.AcaoRemessa == "01") return Zero.ToString();

            return documento.NossoNumero.RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // string.Concat writes null parts as empty text, but the separators stay. With no
            // complement the text ends in " - ". Trim then shortens it to "RUA X, 10 -" before
            // RemovaSimbolos runs.
            object[] array =
            {
                documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            var enderecoCompleto = string.Concat(array).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart();
            return enderecoCompleto.RemovaSimbolos();
        }

        private RibeiraoPretoCob400RegistroSacador ObterRegistroSacador(DocumentoCobranca documento)
        {
            // The guarantor record is written only when the guarantor has a CPF or CNPJ. Its
            // inscription type and number are the guarantor's; its address comes from the payer.
            if (string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf)) return null;

            // ObterEnderecoCompletoSacado and the Cep, Bairro, Cidade and Estado fields read
            // documento.Sacado, so this record's address always repeats the payer's address.
            var registro =
                new RibeiraoPretoCob400RegistroSacador
                {
                    CodigoInscricao = ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao),
                    NumeroInscricao = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
                    Logradouro = ObterEnderecoCompletoSacado(documento),
                    Cep = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos(),
                    Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    Estado = documento.Sacado.Uf?.EmMaiusculo(),
                    NumeroSequencial = ObterSequenciaRegistro()
                };
            return registro;
        }

        private RibeiraoPretoCob400Trailer ObterTrailer(List<object> listaDeRegistro)
        {
            // This is the last number taken, so it equals the total record count. For a header and
            // two transaction records, the trailer gets "4".
            var registro =
                new RibeiraoPretoCob400Trailer()
                {
                    NumeroSequencial = ObterSequenciaRegistro()
                };
            return registro;
        }

        private string ObterSequenciaRegistro()
        {
            // Pre-increment means the first call returns "1". Each call takes one number, so a
            // record must call this only once it is sure to be added.
            return (++SequencialRegistroArquivo).ToString();
        }
    }
}
