/*
 * Builds the CNAB400 remessa file for bank code 310 as a list of record objects for a FileHelpers
 * MultiRecordEngine: one header, then for each billing document a Detalhe1 record with optional
 * Detalhe2 and Detalhe7 records, then one trailer. Values are read from ContaCorrenteCobranca and
 * its DocumentosCobranca. Static helpers turn them into fixed-width fields such as zero-padded
 * numbers, ddMMyy dates and cleaned upper-case text. The instance counter
 * _sequencialRegistroArquivo numbers records as they are created, so records must be built in the
 * order they are added to the list. An optional record takes a number only after it is certain to
 * be emitted.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400
{
    public class RemessaBancoVortxCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Widths inside the 17-character beneficiary identification: a leading zero, then carteira
        /// 3, agência 5 and conta 7, then one account digit.
        /// </summary>
        private const int TamanhoDaCarteiraNaIdentificacao = 3;
        private const int TamanhoDaAgenciaNaIdentificacao = 5;
        private const int TamanhoDaContaNaIdentificacao = 7;
        private const int TamanhoDaInscricaoDoPagador = 14;
        private const int TamanhoDoCpf = 11;
        private const int TamanhoDoCnpj = 14;
        /// <summary>
        /// An avalista CPF is written as its first 9 digits, then SeparadorDoCpfNoAvalista, then
        /// its last 2 digits.
        /// </summary>
        private const int PosicoesDaBaseDoCpfNoAvalista = 9;
        private const int PosicoesDoDigitoDoCpfNoAvalista = 2;
        private const int TamanhoDaMensagemDoTitulo = 12;
        private const int TamanhoDoPrefixoDoCep = 5;
        private const int CodigoDoDesconto2 = 2;
        private const int CodigoDoDesconto3 = 3;
        private const string ZeroInicialDaIdentificacao = "0";
        private const string PreenchimentoComZeros = "0";
        private const string DataZerada = "000000";
        private const string SeparadorDoCpfNoAvalista = "0000";

        /// <summary>
        /// Every message lookup in this class (fine, instruction and discounts) considers only
        /// messages with one of these two destinations and ignores the rest.
        /// </summary>
        private static readonly List<DestinoMensagenEnum> DestinosDeMensagemDaRemessa = new List<DestinoMensagenEnum>
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };
        /// <summary>
        /// Last sequence number handed out. It starts at zero on each instance, so the header gets
        /// 1.
        /// </summary>
        private int _sequencialRegistroArquivo;

        public RemessaBancoVortxCob400()
        {
            LayoutBancario = new BancoVortxCob400Layout();
        }

        /// <summary>
        /// CrieListaDeRegistros only ever adds instances of these five record types to the list.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new(
            typeof(Registros.BancoVortxCob400Header),
            typeof(Registros.BancoVortxCob400Detalhe1),
            typeof(Registros.BancoVortxCob400Detalhe2),
            typeof(Registros.BancoVortxCob400Detalhe7),
            typeof(Registros.BancoVortxCob400Trailer));

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // The order matters because each record takes its sequence number when it is created.
            // For one document with both optional records: header 1, Detalhe1 2, Detalhe2 3,
            // Detalhe7 4, trailer 5.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailer(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            listaDeRegistros.Add(ObterRegistroHeader());
        }

        /// <summary>
        /// The account number is the convênio code up to its first hyphen, and the recording date
        /// is today's local date.
        /// </summary>
        private Registros.BancoVortxCob400Header ObterRegistroHeader() => new()
        {
            IdentificacaoDoArquivoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
            LiteralRemessa = "REMESSA",
            CodigoDoServico = "01",
            LiteralServico = "COBRANCA",
            NumeroDaContaGrafeno = ObterNumeroSemDigito(ContaCorrenteCobranca.CodigoConvenio),
            NomeDaEmpresa = ObterTextoParaOArquivo(ContaCorrenteCobranca.Cedente.Nome),
            CodigoDoBanco = "310",
            NomeDoBanco = "VORTX DTVM",
            DataDeGravacaoDoArquivo = DateTime.Today,
            NumeroSequencialDeRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            SequencialRegistro = ObterSequencialDoRegistro()
        };

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // Writes the cleaned number back onto the caller's document, so the change lasts
                // beyond this run and Detalhe1 reads the cleaned value.
                documento.NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos();
                listaDeRegistros.Add(ObterRegistroDetalhe1(documento));

                // Detalhe2 and Detalhe7 come back null when there is nothing to carry, and a null
                // result is not added to the list.
                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);

                var registroDetalhe7 = ObterRegistroDetalhe7(documento);
                if (registroDetalhe7 != null) listaDeRegistros.Add(registroDetalhe7);
            }
        }

        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            listaDeRegistros.Add(new Registros.BancoVortxCob400Trailer
            {
                SequencialRegistro = ObterSequencialDoRegistro()
            });
        }

        private Registros.BancoVortxCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // CampoDeMulta starts as "0" and the avalista fields start unset; PreencherMulta and
            // PreencherSacadorAvalista may overwrite them below.
            var registroDetalhe1 = new Registros.BancoVortxCob400Detalhe1
            {
                IdentificacaoDaEmpresaBeneficiariaNoBanco = ObterIdentificacaoDaEmpresaBeneficiaria(documento),
                NumeroDeControleDoParticipante = documento.NumeroControle,
                CodigoDoBancoASerDebitadoNaCamaraDeCompensacao = "310",
                CampoDeMulta = "0",
                NossoNumero = BancoVortxCobProcessarBoleto.ObterNossoNumeroSemDigito(documento.NossoNumero),
                DigitoDoNossoNumero = BancoVortxCobProcessarBoleto.ObterDigitoDoNossoNumero(documento.NossoNumero),
                DescontoPorDia = documento.DescontoFinanceiro,
                IdentificacaoDaOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDoDocumento = documento.NumeroDocumento,
                DataDoVencimentoDoTitulo = documento.DataVencimento,
                ValorDoTitulo = documento.ValorDocumento,
                BancoEncarregadoDaCobranca = "0",
                AgenciaDepositaria = "0",
                EspecieDeTitulo = documento.TipoDocumento,
                DataDaEmissaoDoTitulo = documento.DataDocumento,
                ValorASerCobradoPorDiaDeAtraso = documento.ValorJurosDiaAtraso,
                DataLimiteParaConcessaoDeDesconto = ObterDataParaOArquivo(documento.DataLimiteDesconto),
                ValorDoDesconto = documento.ValorDesconto,
                ValorDoAbatimento = documento.ValorAbatimento,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ObterNumeroDeInscricaoDoPagador(documento.Sacado),
                NomeDoPagador = ObterTextoParaOArquivo(documento.Sacado.Nome),
                EnderecoDoPagador = ObterEnderecoCompletoDoPagador(documento),
                Mensagem = ObterMensagemDoTitulo(documento),
                CepDoPagador = ObterPrefixoDoCep(documento.Sacado.Cep),
                SufixoDoCepDoPagador = ObterSufixoDoCep(documento.Sacado.Cep),
                SequencialRegistro = ObterSequencialDoRegistro()
            };

            // These run after the record is built and change it only when a positive fine
            // percentage or a non-empty avalista document exists.
            PreencherMulta(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private Registros.BancoVortxCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // An email address takes precedence over the instruction message, since both share one
            // field.
            var emailOuMensagemPagador = ObterEmailOuMensagemDoPagador(documento);
            var desconto2 = ObterMensagemDeDesconto(documento, CodigoDoDesconto2);
            var desconto3 = ObterMensagemDeDesconto(documento, CodigoDoDesconto3);

            // The method returns before the record is built, so no sequence number is used and the
            // numbering stays contiguous.
            if (string.IsNullOrEmpty(emailOuMensagemPagador) && desconto2 == null && desconto3 == null)
                return null;

            return new Registros.BancoVortxCob400Detalhe2
            {
                EmailDoPagadorOuMensagem = emailOuMensagemPagador,
                DataLimiteParaConcessaoDeDesconto2 = ObterDataDaMensagem(desconto2),
                ValorDoDesconto2 = desconto2?.Valor ?? 0,
                DataLimiteParaConcessaoDeDesconto3 = ObterDataDaMensagem(desconto3),
                ValorDoDesconto3 = desconto3?.Valor ?? 0,
                SequencialRegistro = ObterSequencialDoRegistro()
            };
        }

        private Registros.BancoVortxCob400Detalhe7 ObterRegistroDetalhe7(DocumentoCobranca documento)
        {
            // Uses the same non-empty avalista document test as PreencherSacadorAvalista, so this
            // record appears exactly when Detalhe1 carries avalista data.
            if (string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos())) return null;

            return new Registros.BancoVortxCob400Detalhe7
            {
                Carteira = ContaCorrenteCobranca.Carteira.Codigo,
                Agencia = ObterNumeroSemDigito(documento.ContaCorrenteCedente?.NumeroDaAgencia),
                ContaCorrente = ObterNumeroSemDigito(documento.ContaCorrenteCedente?.NumeroDaConta),
                DigitoDaContaCorrente = ObterDigitoDaConta(documento.ContaCorrenteCedente?.DigitoVerificadorDaConta),
                NossoNumero = BancoVortxCobProcessarBoleto.ObterNossoNumeroSemDigito(documento.NossoNumero),
                DigitoDoNossoNumero = BancoVortxCobProcessarBoleto.ObterDigitoDoNossoNumero(documento.NossoNumero),
                SequencialRegistro = ObterSequencialDoRegistro()
            };
        }

        /// <summary>
        /// Example: carteira "21", agência "1234-5", conta "56789-0" and digit "0" give "0" + "021"
        /// + "01234" + "0056789" + "0", which is 17 characters.
        /// </summary>
        private string ObterIdentificacaoDaEmpresaBeneficiaria(DocumentoCobranca documento)
        {
            var preenchimento = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(TamanhoDaCarteiraNaIdentificacao, '0');
            var agencia = ObterNumeroSemDigito(documento.ContaCorrenteCedente?.NumeroDaAgencia).PadLeft(TamanhoDaAgenciaNaIdentificacao, '0');
            var conta = ObterNumeroSemDigito(documento.ContaCorrenteCedente?.NumeroDaConta).PadLeft(TamanhoDaContaNaIdentificacao, '0');
            var digito = ObterDigitoDaConta(documento.ContaCorrenteCedente?.DigitoVerificadorDaConta);
            var identificacao = ZeroInicialDaIdentificacao + preenchimento + agencia + conta + digito;

            return identificacao;
        }

        private static string ObterDigitoDaConta(string digitoVerificadorDaConta)
        {
            var numero = (digitoVerificadorDaConta ?? string.Empty).RemovaSimbolos();
            // Keeps only the last character after RemovaSimbolos, so "12" gives "2"; null or empty
            // gives "0".
            return string.IsNullOrEmpty(numero) ? PreenchimentoComZeros : numero.Substring(numero.Length - 1, 1);
        }

        private void PreencherMulta(Registros.BancoVortxCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Only the first matching fine message counts.
            var mensagemMulta = documento.Mensagens?.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && DestinosDeMensagemDaRemessa.Contains(x.DestinoEnum));

            // A missing message, or a percentage that is null, zero or negative, leaves
            // CampoDeMulta at "0" with no percentage set.
            if (!(mensagemMulta?.Percentual > 0)) return;

            registroDetalhe1.CampoDeMulta = TipoMultaVortxCob.ConsiderarMulta;
            registroDetalhe1.PercentualDeMulta = mensagemMulta.Percentual;
        }

        private void PreencherSacadorAvalista(Registros.BancoVortxCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var cpfOuCnpj = documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos();

            if (string.IsNullOrEmpty(cpfOuCnpj)) return;

            registroDetalhe1.DocumentoDoSacadorAvalista = ObterDocumentoDoSacadorAvalista(documento.SacadorAvalista);
            registroDetalhe1.NomeDoSacadorAvalista = ObterTextoParaOArquivo(documento.SacadorAvalista.Nome);
        }

        /// <summary>
        /// Called only after PreencherSacadorAvalista has found a non-empty document, so CnpjCpf is
        /// not null here.
        /// </summary>
        private static string ObterDocumentoDoSacadorAvalista(IEntidadeBancaria sacadorAvalista)
        {
            var cpfOuCnpj = sacadorAvalista.CnpjCpf.RemovaSimbolos();

            // Any type other than Cpf, including an unset one, takes the CNPJ form: "0" followed
            // by 14 zero-padded digits, 15 characters in all.
            if (sacadorAvalista.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cpf)
                return "0" + cpfOuCnpj.PadLeft(TamanhoDoCnpj, '0');

            // Example: 12345678901 becomes 123456789 + 0000 + 01, which is also 15 characters.
            var cpfComZeros = cpfOuCnpj.PadLeft(TamanhoDoCpf, '0');

            return cpfComZeros.Substring(0, PosicoesDaBaseDoCpfNoAvalista) + SeparadorDoCpfNoAvalista +
                cpfComZeros.Substring(PosicoesDaBaseDoCpfNoAvalista, PosicoesDoDigitoDoCpfNoAvalista);
        }

        private string ObterEmailOuMensagemDoPagador(DocumentoCobranca documento)
        {
            var email = documento.Sacado?.EnderecoDeEmail?.Trim();

            return !string.IsNullOrEmpty(email) ? email : ObterMensagemDeInstrucao(documento);
        }

        private string ObterMensagemDeInstrucao(DocumentoCobranca documento)
        {
            // Takes the remessa Outras message with the lowest Ordem. When there is none the
            // result is empty, because ObterTextoParaOArquivo turns null into an empty string.
            var mensagemDeInstrucao = documento.Mensagens?
                .Where(x => x.TipoEnum == TipoMensagemEnum.Outras && DestinosDeMensagemDaRemessa.Contains(x.DestinoEnum))
                .OrderBy(x => x.Ordem)
                .FirstOrDefault();

            return ObterTextoParaOArquivo(mensagemDeInstrucao?.Descricao);
        }

        private string ObterMensagemDoTitulo(DocumentoCobranca documento)
        {
            // The same instruction text used in Detalhe2, passed through MaxLength with 12 for the
            // Detalhe1 message field.
            return ObterMensagemDeInstrucao(documento).MaxLength(TamanhoDaMensagemDoTitulo);
        }

        private IMensagem ObterMensagemDeDesconto(DocumentoCobranca documento, int codigoDoDesconto)
        {
            // Discount messages are matched by Codigo, so codes 2 and 3 fill the second and third
            // discount slots of Detalhe2. If a code appears twice, the first message wins.
            return documento.Mensagens?.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Desconto
                && x.Codigo == codigoDoDesconto
                && DestinosDeMensagemDaRemessa.Contains(x.DestinoEnum));
        }

        private static string ObterDataDaMensagem(IMensagem mensagem)
        {
            // A missing message falls back to DateTime.MinValue, which is written as the zeroed
            // date.
            return ObterDataParaOArquivo(mensagem?.Data ?? DateTime.MinValue);
        }

        private static string ObterDataParaOArquivo(DateTime data)
        {
            // DateTime.MinValue means no date and becomes 000000; any other date is written as six
            // ddMMyy digits.
            return data == DateTime.MinValue ? DataZerada : data.ToString("ddMMyy");
        }

        private static string ObterNumeroDeInscricaoDoPagador(IEntidadeBancaria pagador)
        {
            var numero = pagador.CnpjCpf.RemovaSimbolos();
            // A CPF is zero-padded to 11 digits and then space-padded on the left to 14, so
            // 12345678901 becomes three spaces followed by 12345678901. Any other type is
            // zero-padded to 14.
            if (pagador.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf)
                return numero.PadLeft(TamanhoDoCpf, '0').PadLeft(TamanhoDaInscricaoDoPagador, ' ');

            return numero.PadLeft(TamanhoDaInscricaoDoPagador, '0').PadLeft(TamanhoDaInscricaoDoPagador, '0');
        }

        private static string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Any type other than Cnpj or Cpf is written as "00".
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return TipoInscricaoVortxCob.Cnpj;
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return TipoInscricaoVortxCob.Cpf;
                default:
                    return TipoInscricaoVortxCob.NaoInformado;
            }
        }

        private static string ObterEnderecoCompletoDoPagador(DocumentoCobranca documento)
        {
            return ObterEnderecoCompleto(documento.Sacado);
        }

        private static string ObterEnderecoCompleto(IEntidadeBancaria entidade)
        {
            var tipoEndereco = ObterTextoParaOArquivo(entidade?.TipoDeEndereco);
            var tipoLogradouro = ObterTextoParaOArquivo(entidade?.Endereco);
            var logradouro = (tipoEndereco + " " + tipoLogradouro).Trim();

            // With no street part the whole address is empty, even if a number or complement
            // exists.
            if (string.IsNullOrWhiteSpace(logradouro)) return string.Empty;

            var numero = ObterTextoParaOArquivo(entidade?.NumeroDoEndereco);
            var complemento = ObterTextoParaOArquivo(entidade?.ComplementoDoEndereco);
            // With cleaned parts T, E, N and C the result is "T E, N - C"; a blank number or
            // complement drops its separator as well.
            var enderecoComNumeroELogradouro = string.IsNullOrWhiteSpace(numero) ? logradouro : logradouro + ", " + numero;

            return string.IsNullOrWhiteSpace(complemento) ? enderecoComNumeroELogradouro : enderecoComNumeroELogradouro + " - " + complemento;
        }

        private static string ObterPrefixoDoCep(string cep)
        {
            var cepSemMascara = (cep ?? string.Empty).RemovaSimbolos();
            // Example: a cleaned CEP 01310100 gives prefix 01310 and suffix 100. A cleaned CEP of
            // 5 or fewer characters gives the whole text as the prefix and an empty suffix.
            return cepSemMascara.Length <= TamanhoDoPrefixoDoCep ? cepSemMascara : cepSemMascara.Substring(0, TamanhoDoPrefixoDoCep);
        }

        private static string ObterSufixoDoCep(string cep)
        {
            var cepSemMascara = (cep ?? string.Empty).RemovaSimbolos();
            return cepSemMascara.Length <= TamanhoDoPrefixoDoCep ? string.Empty : cepSemMascara.Substring(TamanhoDoPrefixoDoCep);
        }

        private static string ObterNumeroSemDigito(string numero)
        {
            // Keeps the text before the first hyphen, so "1234-5" gives "1234" before
            // RemovaSimbolos, and null gives an empty string.
            return (numero ?? string.Empty).Split('-')[0].RemovaSimbolos();
        }

        private static string ObterTextoParaOArquivo(string texto)
        {
            // Null becomes an empty string; otherwise the text goes through EmMaiusculo,
            // RemoverAcentos and RemovaSimbolos in that order.
            return texto?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() ?? string.Empty;
        }

        private string ObterSequencialDoRegistro()
        {
            // Pre-increment makes the first call return "1". Every call uses up a number, so call
            // it only for records that will be added to the list.
            return (++_sequencialRegistroArquivo).ToString();
        }
    }
}
