using System;
using System.Globalization;
using System.Linq;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// Reads the slip import CSV into the layout it is given: one BoletoCobracaImportacao a line.
    /// Empty cells and the text NULL give the type's default (null for dates); numbers take a
    /// comma or a dot as decimal separator and dates are day/month/year.
    /// </summary>
    public class LeitorDeArquivoCsvBoletoImportacao : BaseLeitorDeArquivosBoletoImportacao
    {
        private static readonly CultureInfo CulturaBrasileira = new CultureInfo("pt-BR");
        private static readonly string[] FormatosDeData = { "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy HH:mm", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff" };

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(typeof(BoletoImportacaoCsvRegistro));

        protected override ILayoutLeitorBoletoImportacao ConvertaListaDeRegistrosEmBoletoImportacao(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            var registros = listaDeRegistrosDoArquivo.OfType<BoletoImportacaoCsvRegistro>().ToList();

            for (var indice = 0; indice < registros.Count; indice++)
            {
                progresso?.Invoke(indice + 1, registros.Count, "Lendo os boletos do arquivo");
                LayoutLeitorBoletoImportacao.BoletosImportacao.Add(Converta(registros[indice]));
            }

            return LayoutLeitorBoletoImportacao;
        }

        private static BoletoCobracaImportacao Converta(BoletoImportacaoCsvRegistro r) => new BoletoCobracaImportacao
        {
            NossoNumero = Texto(r.NossoNumero),
            Status = Inteiro(r.Status),
            Situacao = Inteiro(r.Situacao),
            DocOrigem = Inteiro(r.DocOrigem),
            CodigoParceiro = Texto(r.CodigoParceiro),
            ContratoBancario = Inteiro(r.ContratoBancario),
            CodigoEmpresa = Inteiro(r.CodigoEmpresa),
            CodigoMeioPagamento = Texto(r.CodigoMeioPagamento),
            VencimentoBoleto = Data(r.VencimentoBoleto),
            DataDocumentoOrigem = Data(r.DataDocumentoOrigem),
            CodigoParcela = Inteiro(r.CodigoParcela),
            ValorParcela = Valor(r.ValorParcela),
            ValorCorrecao = Valor(r.ValorCorrecao),
            JurosContratual = Valor(r.JurosContratual),
            JurosMoraContrato = Valor(r.JurosMoraContrato),
            MultaContratual = Valor(r.MultaContratual),
            ValorAbatimento = Valor(r.ValorAbatimento),
            ValorDesconto = Valor(r.ValorDesconto),
            MultaAtraso = Valor(r.MultaAtraso),
            JurosMoraAtraso = Valor(r.JurosMoraAtraso),
            OutrasTaxas = Valor(r.OutrasTaxas),
            ValorDocumento = Valor(r.ValorDocumento),
            LinhaDigitavel = Texto(r.LinhaDigitavel),
            SerialNF = Texto(r.SerialNF),
            NumControle = Texto(r.NumControle),
            TipoDocumento = Inteiro(r.TipoDocumento),
            ModalidadeCobranca = Inteiro(r.ModalidadeCobranca),
            Observacoes = Texto(r.Observacoes),
            CodigoContaReceber = Inteiro(r.CodigoContaReceber),
            SituacaoManual = Logico(r.SituacaoManual),
            ParcelasAgrupadas = Logico(r.ParcelasAgrupadas),
            NumImpressao = Inteiro(r.NumImpressao),
            NumEmailsEnviados = Inteiro(r.NumEmailsEnviados),
            MoedaBoleto = Texto(r.MoedaBoleto),
            MoedaEstrangeira = Logico(r.MoedaEstrangeira),
            BoletoGeradoPor = Inteiro(r.BoletoGeradoPor),
            NumBoletosEnviados = Inteiro(r.NumBoletosEnviados),
            DanfesEnviados = Inteiro(r.DanfesEnviados),
            NumXmlEnviados = Inteiro(r.NumXmlEnviados),
            BoletoSalvoServiçoMeldeVel = Logico(r.BoletoSalvoServicoMeldeVel),
            NomeParceiro = Texto(r.NomeParceiro),
            ImpostoRetinoPagamento = Valor(r.ImpostoRetinoPagamento),
            DataGeracaoBoleto = Data(r.DataGeracaoBoleto),
            Projeto = Texto(r.Projeto),
            NomeFantasiaParceiro = Texto(r.NomeFantasiaParceiro),
            CodigoAdiantamento = Inteiro(r.CodigoAdiantamento),
            Uf = Texto(r.Uf),
            DataDeEnvio = Data(r.DataDeEnvio),
            LinhaDigitavelRecalculada = Logico(r.LinhaDigitavelRecalculada),
            TipoCobranca = Inteiro(r.TipoCobranca)
        };

        private static bool EhVazio(string valor) =>
            string.IsNullOrWhiteSpace(valor) || valor.Trim().Equals("NULL", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Text is kept as written, NULL included, so the line validator can point it out.
        /// </summary>
        private static string Texto(string valor) => valor?.Trim();

        private static int Inteiro(string valor) =>
            EhVazio(valor) ? 0 : int.Parse(valor.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);

        private static decimal Valor(string valor)
        {
            if (EhVazio(valor))
                return 0m;

            var texto = valor.Trim();
            // A comma marks the decimal part (1.234,56); without one the dot does (1234.56).
            return texto.Contains(",")
                ? decimal.Parse(texto, NumberStyles.Number, CulturaBrasileira)
                : decimal.Parse(texto, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        private static DateTime? Data(string valor) =>
            EhVazio(valor) ? (DateTime?)null : DateTime.ParseExact(valor.Trim(), FormatosDeData, CultureInfo.InvariantCulture, DateTimeStyles.None);

        private static bool Logico(string valor)
        {
            if (EhVazio(valor))
                return false;

            var texto = valor.Trim().ToUpperInvariant();
            return texto == "1" || texto == "Y" || texto == "S" || texto == "SIM" || texto == "TRUE";
        }
    }
}
