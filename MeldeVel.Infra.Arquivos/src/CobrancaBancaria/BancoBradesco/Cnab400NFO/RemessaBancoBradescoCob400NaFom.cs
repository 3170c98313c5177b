/*
 * Builds the ordered records of a 400-column bank billing remittance file and supplies the
 * FileHelpers multi-record engine that writes them. The list holds one header, then a first detail
 * record and an optional second detail record for each billing document, then one trailer. Each
 * record takes its sequence number from a single counter at the moment it is built, so the order
 * of construction fixes the numbering. Messages whose destination includes the remittance supply
 * discounts, interest, protest instructions and free text, and they override the document's own
 * fields where both exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400NFO.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400NFO
{
    public class RemessaBancoBradescoCob400NaFom : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Running record number shared by every record builder. Nothing in this class resets it,
        /// so a second call to CrieListaDeRegistros on the same instance would continue from the
        /// previous count.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400NaFom()
        {
            // The layout is fixed at construction, so every instance uses the same layout
            // definition.
            LayoutBancario = new BancoBradescoCob400LayoutNaFom();
        }

        /// <summary>
        /// The engine only knows these four record types, and every object placed in the list by
        /// CrieListaDeRegistros must be one of them.
        /// </summary>
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new(
                typeof(BancoBradescoCob400HeaderNaFom),
                typeof(BancoBradescoCob400Detalhe1NaFom),
                typeof(BancoBradescoCob400Detalhe2NaFom),
                typeof(BancoBradescoCob400TrailerNaFom));

        /// <summary>
        /// The call order matters because numbers are taken as records are built. For example, with
        /// two documents where only the first has a second detail: header 1, detail1 2, detail2 3,
        /// detail1 4, trailer 5.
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
            // ContaCorrenteCobranca and its DocumentosCobranca must be set before the list is
            // built. An empty document list yields just a header and a trailer numbered 1 and 2.
            foreach (var documento in ContaCorrenteCobranca!.DocumentosCobranca!)
            {
                // The first detail is built before the second so that it always takes the lower
                // sequence number for the same document.
                var registroDetalhe1 = ObterRegistroDetalhe1(documento)!;
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoBradescoCob400Detalhe2NaFom? ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            List<TipoMensagemEnum> tiposDeMensagens
                = [TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras];

            List<DestinoMensagenEnum> destinoMensagenm =
                [DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa];

            // The first remittance discount is skipped because PreencherDesconto1 places it in the
            // first detail. With three discounts, the second goes to Desconto2 and the third to
            // Desconto3, and any later ones are dropped.
            var descontos = documento.Mensagens!
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                .Skip(1).ToList();

            var listaDeMultaJurosProtesto = documento.Mensagens!
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum))
                .ToList();

            // When there is neither an extra discount nor a fine, interest, protest or other
            // message, no detail 2 record is emitted and no sequence number is used.
            if (!descontos.Any() && !listaDeMultaJurosProtesto.Any())
                return null;

            // The sequence number is drawn only after the early return, so documents without a
            // second detail leave no gap in the numbering.
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2NaFom
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var desconto = descontos.FirstOrDefault();
            if (desconto != null)
            {
                registroDetalhe2.DataDesconto2 = desconto.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += desconto.Valor;
            }

            var descontoSeguinte = descontos.Skip(1).FirstOrDefault();
            if (descontoSeguinte != null)
            {
                registroDetalhe2.DataDesconto3 = descontoSeguinte.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = descontoSeguinte.Valor;
            }

            // Only the first message of each type is used. Each text is uppercased and stripped of
            // HTML tags, and its Descricao must not be null.
            var multa = listaDeMultaJurosProtesto.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao!.EmMaiusculo().RemoverTagHtml();
            }

            var juros = listaDeMultaJurosProtesto.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao!.EmMaiusculo().RemoverTagHtml();
            }

            var protesto = listaDeMultaJurosProtesto.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao!.EmMaiusculo().RemoverTagHtml();
            }

            var outras = listaDeMultaJurosProtesto.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (outras != null)
            {
                registroDetalhe2.Mensagem4 = outras.Descricao!.EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos()!;
            // Agency and account keep only the part before the first hyphen, so "1234-5" becomes
            // "1234". The digit comes from its own field.
            registroDetalhe2.Agencia = ContaCorrenteCobranca!.ContaCedente!.NumeroDaAgencia!.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira!.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta!.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            // Runs last so that any per-document cedente data replaces the account-level values
            // just set.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Acts only when the document flags a different cedente and has an agency. A blank account
        /// keeps the account-level account and digit. "98765-4" sets account "98765" and digit "4".
        /// "98765" sets only the account and leaves the digit as it was.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2NaFom registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            var contaSeparada = documento.ContaCedente.Split('-');

            registroDetalhe2.ContaCorrente = contaSeparada[0];

            if (contaSeparada.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = contaSeparada[1];
            }
        }

        /// <summary>
        /// The first detail for a document. Agency is fixed at "0001", and the emitter flag is "1"
        /// when the bank issues the slip and "2" otherwise. The due date becomes the discount limit
        /// only when ValorDesconto is positive. The fill methods called afterwards may overwrite
        /// discount, interest and instruction fields.
        /// </summary>
        private BancoBradescoCob400Detalhe1NaFom? ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1NaFom
            {
                Agencia = "0001",
                Convenio = documento.CodigoConvenio,
                TipoInscricaoEmpresa = ObterTipoDeInscricao(documento.Cedente!.TipoDeInscricao),
                InscricaoEmpresa = documento.Cedente.CnpjCpf!.RemovaSimbolos(),
                EmitenteBoleto = documento.BancoEmiteBoleto? "1" : "2",
                CodigoOcorrencia = ContaCorrenteCobranca!.AcaoRemessa!,
                Instrucao1 = documento.CodigoInstrucao1!,
                Instrucao2 = documento.CodigoInstrucao2!,
                SeuNumero = documento.NumeroControle!,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado!.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado?.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos()!,
                Endereco = ObterEnderecoCompletoSacado(documento),
                Bairro = documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado?.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = documento.Sacado?.Cep.RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado?.Uf?.RemoverAcentos().EmMaiusculo(),
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
                NumeroDaCarteira = ContaCorrenteCobranca.Carteira!.Codigo
            };

            // These run after the initializer, so a matching message replaces the document's
            // discount date and value, interest per day, and instruction codes.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        /// <summary>
        /// Sends "0" when the bank issues the slip or generates the number and the remittance
        /// action is "01". Otherwise it sends the document's own number without symbols.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca!.AcaoRemessa! == "01"
                ? 0.ToString()
                : documento.NossoNumero.RemovaSimbolos()!;
        }

        /// <summary>
        /// A remittance discount message replaces the limit date and value from the document, even
        /// when ValorDesconto was zero.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1NaFom registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm =
                [DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa];
            var desconto = documento.Mensagens!
                .FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));

            if (desconto == null)
                return;

            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1NaFom registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm =
                [DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa];
            var protestar = documento.Mensagens!
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (protestar == null)
                return;

            // A protest message forces instruction 1 to "06", and the days go into instruction 2
            // formatted to at least two digits: 5 becomes "05", while 123 stays "123".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protestar.DiasAplicar.ToString("00")!;
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1NaFom registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm =
                [DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa];
            var jurosPorDia = documento.Mensagens!
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&  destinoMensagenm.Contains(x.DestinoEnum));

            if (jurosPorDia == null)
                return;

            // Only the value is taken. The interest message's date and description are not used in
            // the first detail.
            registroDetalhe1.ValorJurosDia = jurosPorDia.Valor;
        }

        /// <summary>
        /// Joins type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT". The
        /// separators stay even when a part is empty, and only outer whitespace is trimmed. An
        /// empty complement gives "RUA X, 10 -".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto = new string[7];
            enderecoCompleto[0] = documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()!;

            enderecoCompleto[1] = " ";
            enderecoCompleto[2] = documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()!;

            enderecoCompleto[3] = ", ";
            enderecoCompleto[4] = documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()!;

            enderecoCompleto[5] = " - ";
            enderecoCompleto[6] = documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()!;
            var retorno = string.Concat(enderecoCompleto)!.Trim();
            retorno = retorno.TrimStart(Array.Empty<char>());
            return retorno;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Built last, so its number equals the total number of records in the file, trailer
        /// included.
        /// </summary>
        private BancoBradescoCob400TrailerNaFom ObterTrailer()
        {
            var registroTrailler = new BancoBradescoCob400TrailerNaFom
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
            };
            return registroTrailler;
        }

        /// <summary>
        /// Built first, so it takes sequence number 1. The agreement code has its spaces and
        /// symbols removed.
        /// </summary>
        private BancoBradescoCob400HeaderNaFom ObterRegistroHeaderArquivo()
        {
            var registroHeader = new BancoBradescoCob400HeaderNaFom
            {
                Agencia = "0001",
                LiteralServico = "FATURIZACAO",
                CodigoInstiruicao = "999",
                NomeInstiruicao = "NAFM",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca!.CodigoConvenio!.RemovaEspacos().RemovaSimbolos(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

            return registroHeader;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first call returns 1 and each later call returns one more.
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// CNPJ maps to "2", CPF to "1", and any other value to "0". The payer field converts this
        /// string to an int.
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
