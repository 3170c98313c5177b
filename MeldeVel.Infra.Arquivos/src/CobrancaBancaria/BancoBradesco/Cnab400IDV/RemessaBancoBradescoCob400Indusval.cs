/*
 * Builds the records of a CNAB 400 collection remittance file for bank code 653: one header, then
 * for each collection document a first detail record, plus a second detail record when the
 * document has extra discount, protest or other messages, then a trailer. The base class gets the
 * FileHelpers engine and the record list through the two overrides. One sequence counter on the
 * instance numbers every record as it is built, so the order of construction fixes the numbering.
 * Every message lookup keeps only messages whose destination is BoletoERemessa or Remessa.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400IDV.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400IDV
{
    public class RemessaBancoBradescoCob400Indusval : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Starts at zero on a new instance and is changed only by
        /// ObterSequencialRegistroNoArquivo, which increments before returning, so the first record
        /// built gets 1.
        /// </summary>
        int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Indusval()
        {
            LayoutBancario = new BancoBradescoCob400LayoutIndusval();
        }

        /// <summary>
        /// Declares the four record classes the engine can write; the list from
        /// CrieListaDeRegistros holds only instances of these classes.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(BancoBradescoCob400HeaderIndusval), typeof(BancoBradescoCob400Detalhe1Indusval), typeof(BancoBradescoCob400Detalhe2Indusval), typeof(BancoBradescoCob400TrailerIndusval));
        }

        /// <summary>
        /// The order header, details, trailer is also the numbering order, so the trailer's number
        /// equals the record count. Example: two documents, only the first with a second detail,
        /// gives header 1, detail1 2, detail2 3, detail1 4, trailer 5.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerArquivo);
        }

        void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The first detail is built before the second, so a second detail's number always
            // follows its document's first detail.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Returns null when the document has neither an extra discount nor a protest or other
        /// message, and then no sequence number is used, so numbering has no gaps.
        /// </summary>
        BancoBradescoCob400Detalhe2Indusval ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
            };

            // The first matching discount is skipped here because PreencherDesconto1 writes it
            // into the first detail record.
            var mensagensDesconto = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                .Skip(1).ToList();

            var mensagensGeral = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (!mensagensDesconto.Any() && !mensagensGeral.Any())
                return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Indusval
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            // With three matching discounts, the second goes to Desconto2 and the third to
            // Desconto3; a fourth or later discount is not written anywhere.
            var mensagemDesconto1 = mensagensDesconto.FirstOrDefault();
            if (mensagemDesconto1 != null)
            {
                registroDetalhe2.DataDesconto2 = mensagemDesconto1.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += mensagemDesconto1.Valor;
            }
            var mensagemDesconto2 = mensagensDesconto.Skip(1).FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                registroDetalhe2.DataDesconto3 = mensagemDesconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = mensagemDesconto2.Valor;
            }

            // Only the first protest message goes into Mensagem3 and only the first other message
            // into Mensagem4, both upper-cased with HTML tags removed.
            var mensagemProtesto = mensagensGeral.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
            && (destinoMensagenm).Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
            {
                registroDetalhe2.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemOutras = mensagensGeral.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras
            && (destinoMensagenm).Contains(x.DestinoEnum));
            if (mensagemOutras != null)
            {
                registroDetalhe2.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // The nosso numero is always the document's own value here, even when ObterNossoNumero
            // leaves it empty in the first detail.
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Keeps only the part before the first hyphen, so an agency of 1234-5 becomes 1234.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Runs after the contract's agency and account are set, so the document's own values
            // can replace them.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Acts only when the document is flagged as having a different assignor and carries an
        /// agency. The agency can be replaced while the account stays the contract's when the
        /// document's account is blank.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Indusval registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            // An account of 98765-4 gives account 98765 and digit 4; an account of 98765 with no
            // hyphen keeps the contract's check digit.
            var dadosContaCorrente = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = dadosContaCorrente[0];
            if (dadosContaCorrente.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = dadosContaCorrente[1];
            }
        }

        BancoBradescoCob400Detalhe1Indusval ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The discount limit date starts as the due date when the document has a discount
            // value, otherwise empty; PreencherDesconto1 may replace it and the value below.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Indusval
            {
                TipoInscricaoEmpresa = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                InscricaoDaEmpresa = documento.Cedente.CnpjCpf.RemovaSimbolos(),
                Convenio = documento.CodigoConvenio,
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
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado?.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado?.Uf?.RemoverAcentos().EmMaiusculo(),
                Cep = documento.Sacado?.Cep.RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorAbatimento = documento.ValorAbatimento,
                CodigoOperacao = "4"
            };

            var registroHeaderDetalhe = registroDetalhe1;

            // These run after the initializer so their values win: a discount message replaces the
            // discount date and value, and a protest message replaces the document's first
            // instruction.
            PreencherDesconto1(registroHeaderDetalhe, documento);
            PreencherJuros(registroHeaderDetalhe, documento);
            PreencherProtesto(registroHeaderDetalhe, documento);
            PreencherSacadorAvalista(registroHeaderDetalhe, documento);

            return registroHeaderDetalhe;
        }

        /// <summary>
        /// Empty when the bank issues the slip or generates the number and the action code is 01;
        /// otherwise the document's number with symbols removed.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento) =>
            (documento.BancoEmiteBoleto ||
            documento.BancoGeraNossoNumero) &&
            ContaCorrenteCobranca.AcaoRemessa == "01" ?
            string.Empty : documento.NossoNumero.RemovaSimbolos();

        /// <summary>
        /// Uses the first matching discount message, the same one ObterRegistroDetalhe2 skips.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Indusval registroDetalhe1, DocumentoCobranca documento)
        {

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagem = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (mensagem == null)
                return;

            registroDetalhe1.DataLimiteDesconto = mensagem.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagem.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Indusval registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
            && (destinoMensagenm).Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            // A protest message sets instruction 06 and writes its days with at least two digits,
            // so 5 becomes 05.
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.DiasProtesto = mensagem.DiasAplicar.ToString("00");

        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Indusval registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
            && (destinoMensagenm).Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            // Only the first matching interest message is used; without one the rate stays as the
            // record's default.
            registroDetalhe1.TaxaMensalJuros = mensagem.Percentual;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Indusval registroDetalhe1, DocumentoCobranca documento)
        {
            // Nothing is written when there is no guarantor or it has no name.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            var nomeSacadorAvalista = documento.SacadorAvalista?.Nome?.EmMaiusculo() ?? "";

            registroDetalhe1.SacadorAvalistaEComplemento = nomeSacadorAvalista;
        }

        /// <summary>
        /// Each part is upper-cased with accents and symbols removed before joining.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var tipoDeEndereco = documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            var endereco = documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            var numero = documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            var complemento = documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            // Missing parts leave their separators. For example RUA, DAS FLORES, 10 and an empty
            // complement give RUA DAS FLORES, 10 - after trimming.
            var enderecoCompleto = $"{tipoDeEndereco} {endereco}, {numero} - {complemento}".Trim();

            enderecoCompleto = enderecoCompleto.TrimStart(default);
            return enderecoCompleto;
        }
        void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // The trailer must be added last so that it takes the highest sequence number.
            var headerArquivo = ObterTrailer();
            listaDeRegistros.Add(headerArquivo);
        }

        BancoBradescoCob400TrailerIndusval ObterTrailer()
        {
            var registroHeaderArquivo = new BancoBradescoCob400TrailerIndusval
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
            };

            return registroHeaderArquivo;
        }

        /// <summary>
        /// Built first, so it always takes sequence number 1; the bank code, literals and bank name
        /// are fixed and the generation date is the current day.
        /// </summary>
        BancoBradescoCob400HeaderIndusval ObterRegistroHeaderArquivo() => new BancoBradescoCob400HeaderIndusval
        {
            Banco = "653",
            Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
            LiteralRemessa = "REMESSA",
            LiteralServico = "COBRANCA",
            TipoDeServico = "01",
            Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
            DataGeracao = DateTime.Today,
            NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            NomeDoBanco = "BANCO INDUSVAL SA",
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
        };

        /// <summary>
        /// Pre-increment: the first call returns 1, and each record builder calls it once.
        /// </summary>
        int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

        /// <summary>
        /// CNPJ maps to 2, CPF to 1 and any other inscription type to 0; used for both the assignor
        /// and the payer.
        /// </summary>
        string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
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
