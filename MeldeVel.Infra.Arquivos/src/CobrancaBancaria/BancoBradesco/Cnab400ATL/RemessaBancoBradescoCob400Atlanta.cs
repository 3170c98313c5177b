/*
 * Builds the record list and FileHelpers engine for a 400-position bank collection remittance file
 * with bank code 237: one header, one detail record per collection document of the inherited
 * ContaCorrenteCobranca, then one trailer. The two overrides hand the engine and the ordered
 * record list to the inherited generator. Each detail is filled from the document's own fields
 * first, then overwritten by the first matching discount, fine, interest and protest messages, so
 * the fill order decides which value wins. A single instance counter numbers records as they are
 * built, so the header must be built first and the trailer last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATL.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATL
{
    public class RemessaBancoBradescoCob400Atlanta : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Last sequence number handed out. It starts at 0, grows only through
        /// ObterSequencialRegistroNoArquivo and is not reset in this class, so a second list built
        /// by the same instance continues the numbering.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Atlanta()
        {
            LayoutBancario = new BancoBradescoCob400LayoutAtlanta();
        }

        /// <summary>
        /// FileHelpers writes each object with the layout of its own runtime type, so every record
        /// class that can appear in the list must be registered here, including the 444 detail
        /// variant as a separate type.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderAtlanta),
                typeof(BancoBradescoCob400Detalhe1Atlanta),
                typeof(BancoBradescoCob400Detalhe1Atlanta444),
                typeof(BancoBradescoCob400Detalhe2Atlanta),
                typeof(BancoBradescoCob400TrailerAtlanta)
            );

        /// <summary>
        /// The order header, details, trailer is also the numbering order: with 3 documents the
        /// header gets 1, the details 2 to 4 and the trailer 5.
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
            // An empty document list still yields a valid pair of records, with the header
            // numbered 1 and the trailer numbered 2.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroDetalhe1);
            }
        }

        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(
            DocumentoCobranca documento,
            BancoBradescoCob400Detalhe2Atlanta registroDetalhe2)
        {
            if (documento.CendenteDifBoleto == false || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            var contaCedSplit = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = contaCedSplit[0];
            if (contaCedSplit.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = contaCedSplit[1];
            }
        }

        /// <summary>
        /// Builds one detail record per document. It sets the plain fields, then calls the
        /// message-based fillers that may overwrite discount, fine, interest and instruction
        /// fields. It also consumes one sequence number.
        /// </summary>
        private BancoBradescoCob400Detalhe1Atlanta ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The 444 variant, which carries an electronic invoice key, is used only when the
            // document asks for it and has at least one invoice. Otherwise the plain detail is
            // used. The variant derives from the plain detail, so the same variable holds either.
            var registroDetalhe1 = !documento.GerarRegistroNotaFiscalNaRemessa || !documento.NotasFiscais.Any()
                ? new BancoBradescoCob400Detalhe1Atlanta()
                : new BancoBradescoCob400Detalhe1Atlanta444
                {
                    ChaveNfe = ObterChaveNfeSeNecessaio(documento)
                };

            registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroDetalhe1.Aceite = documento.Aceito;
            // "1" when the bank issues the slip, "2" when it does not.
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
            registroDetalhe1.NomePagador =
                documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
            registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            // This is a default that takes the due date as ddMMyy when there is a discount value,
            // for example 2024-03-05 gives "050324". PreencherDesconto1 replaces it if a discount
            // message exists.
            registroDetalhe1.DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            // Called while details are built in document order, so each detail's number follows
            // the header's and the previous detail's.
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;

            // These run after the plain assignments on purpose. A matching message replaces
            // ValorDesconto, DataLimiteDesconto, ValorJurosDia and both instruction codes set
            // above.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        /// <summary>
        /// Only reached when NotasFiscais is non-empty (see the check above), so the first invoice
        /// exists. Only the first invoice's key is sent.
        /// </summary>
        private string ObterChaveNfeSeNecessaio(DocumentoCobranca documento)
        {
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();
            return notaFiscal.Chave;
        }

        /// <summary>
        /// Sends "0" when the bank issues the slip or generates the number and the action is "01".
        /// For example, BancoEmiteBoleto false, BancoGeraNossoNumero true, action "01" gives "0".
        /// Otherwise, or for any other action code, it sends the document's own number with symbols
        /// stripped.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return !(documento.BancoEmiteBoleto == false
                     && documento.BancoGeraNossoNumero == false)
                   && ContaCorrenteCobranca.AcaoRemessa == "01"
                ? 0.ToString()
                : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Uses only the first discount message meant for the remittance (alone or with the slip).
        /// Without one, the values set from the document stay.
        /// </summary>
        private void PreencherDesconto1(
            BancoBradescoCob400Detalhe1Atlanta registroDetalhe1,
            DocumentoCobranca documento)
        {
            var destino = new List<DestinoMensagenEnum>
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};

            var desconto1 = documento.Mensagens.FirstOrDefault(m =>
                m.TipoEnum == TipoMensagemEnum.Desconto && destino.Contains(m.DestinoEnum)
            );

            if (desconto1 == null) return;
            
            // The per-day bonus field is filled only when the account allows discount per day of
            // anticipation and the message's instruction code matches the value-per-calendar-day
            // discount type. The value is formatted with two decimals before symbol stripping.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                desconto1.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto1.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = desconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto1.Valor;
        }

        /// <summary>
        /// A protest message forces instruction 1 to "06" and puts the protest days in instruction
        /// 2, overwriting the document's own instruction codes.
        /// </summary>
        private void PreencherProtesto(
            BancoBradescoCob400Detalhe1Atlanta registroDetalhe1,
            DocumentoCobranca documento)
        {
            var destino = new List<DestinoMensagenEnum>
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};

            var protesto = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Protesto && destino.Contains(x.DestinoEnum)
            );

            if (protesto == null) return;
            registroDetalhe1.Instrucao1 = "06";
            // The "00" format zero-pads to at least two digits, so 5 days gives "05" and 120 gives
            // "120".
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(
            BancoBradescoCob400Detalhe1Atlanta registroDetalhe1,
            DocumentoCobranca documento)
        {
            var destino = new List<DestinoMensagenEnum>
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};

            // Only the first interest message for the remittance counts, and it replaces the
            // document's JurosPorDia.
            var juros = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Juros && destino.Contains(x.DestinoEnum)
            );

            if (juros == null) return;
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private void PreencherSacadorAvalista(
            BancoBradescoCob400Detalhe1Atlanta registroDetalhe1,
            DocumentoCobranca documento)
        {
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The stripped CPF or CNPJ is zero-padded to 15 characters, so an 11-digit CPF gets
            // four leading zeros. Without a document number, fifteen zeros are used. The
            // guarantor's name follows directly, with no separator.
            string sacadorAvalistaEComplemento = (!string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                                                     ? documento.SacadorAvalista.CnpjCpf.RemovaSimbolos()?.Trim()?.PadLeft(15, '0')
                                                     : 0.ToString().PadLeft(15, '0'))
                                                 + (documento.SacadorAvalista?.Nome);

            // Case, accent and symbol normalization runs on the combined text, after the padding.
            registroDetalhe1.SacadorAvalistaEComplemento = sacadorAvalistaEComplemento.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Joins address type, street, number, complement and district as "TYPE STREET, NUMBER -
        /// COMPLEMENT,DISTRICT". Empty parts still leave their separators, as in "RUA X, 10 -
        /// ,CENTRO".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoSacado = documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                + " "
                + documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                + ", "
                + documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                + " - "
                + documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                + ","
                + documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            enderecoSacado = enderecoSacado.Trim();
            return enderecoSacado.TrimStart();
        }

        private void PreencherMulta(
            BancoBradescoCob400Detalhe1Atlanta registroDetalhe1,
            DocumentoCobranca documento)
        {
            // "0" means no fine and "2" means a percentage fine. The choice depends only on
            // whether the message's percentage is above zero.
            var codigoDeSemMulta = 0.ToString();
            var codigoComMulta = "2";

            var destino = new List<DestinoMensagenEnum>
                {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};

            var multa = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Multa && destino.Contains(x.DestinoEnum)
            );

            // Without a fine message, PercentualMulta and CodigoMulta keep whatever the record
            // class defaults to.
            if (multa == null) return;
            registroDetalhe1.PercentualMulta = multa.Percentual;
            registroDetalhe1.CodigoMulta = multa.Percentual > 0 ? codigoComMulta : codigoDeSemMulta;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            // Only the part of the agency number before the "-" is kept, and it is zero-padded to
            // five characters.
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoDaConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // When the slip's cedent differs from the account's, the slip's agency and account
            // replace the account's values. The slip's account part is padded to 7, and the digit
            // comes from after the "-", or is empty when there is no "-".
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ?
                documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0')
                : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaCedSplit = documento.ContaCedente.Split('-');
                    digitoDaConta = string.Empty;
                    conta = contaCedSplit[0].PadLeft(7, '0');
                    if (contaCedSplit.Length > 1)
                    {
                        digitoDaConta = contaCedSplit[1];
                    }
                }
            }

            // The identifier is "0", the 3-digit wallet, the 5-digit agency, the 7-digit account
            // and the account digit. For example, wallet "9", agency "1234-5", account "12345" and
            // digit "6" give "00090123400123456".
            var identificacaoDaEmpresaNoBanco = $"0{carteira}{agencia}{conta}{digitoDaConta}";

            return identificacaoDaEmpresaNoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();

            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Built after every detail, so it takes the last number, which is the document count plus
        /// 2.
        /// </summary>
        private BancoBradescoCob400TrailerAtlanta ObterTrailer()
        {
            var registro = new BancoBradescoCob400TrailerAtlanta
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
            };

            return registro;
        }

        /// <summary>
        /// The fixed literals identify a collection remittance for bank 237. Building the header
        /// takes the first sequence number, so it must run before any detail.
        /// </summary>
        private BancoBradescoCob400HeaderAtlanta ObterRegistroHeaderArquivo() =>
            new()
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio
                     .RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome
                    .RemoverAcentos()
                    .EmMaiusculo(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

        /// <summary>
        /// Pre-increments, so the first call returns 1 and each later call returns one more than
        /// the previous call.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps CNPJ to "2", CPF to "1" and any other registration type to "0". The caller converts
        /// the result to an int.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao) =>
            cendenteTipoDeInscricao switch
            {
                EnumTipoDeInscricaoGenerico.Cnpj => "2",
                EnumTipoDeInscricaoGenerico.Cpf => "1",
                _ => "0"
            };
    }
}
