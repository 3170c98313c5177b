/*
 * Supplies fixed test data for deposit repository tests as constants and factory methods.
 * ObterDepositoParaTeste returns two deposit rows as dictionaries keyed by column name, for use as
 * query results. The DepositoSap builders fill their fields from the constants, so tests can
 * compare results against those same constants. Each method call builds new objects and a new
 * list, so one test changing them cannot affect another.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Depositos
{
    using MeldeVel.Dominio.Sbo.Depositos;

    public static class DadosDeDepositoParaTeste
    {
        public const string ContaContabilDoBanco = "1.01.01.01";
        public const string ContaContabilDaComissao = "1.02.05.02.01";
        /// <summary>
        /// These are fixed dates, unlike the rows from ObterDepositoParaTeste, which use
        /// DateTime.Today and so change with the day the tests run.
        /// </summary>
        public static readonly DateTime DataDoDeposito = new(2026, 9, 8);
        public static readonly DateTime DataDaComissaoDoDeposito = new(2026, 9, 9);
        /// <summary>
        /// Either value can be passed as filialId to ObterDepositoParaIncluir or
        /// ObterDepositoSemComprovantes to choose the branch a test uses.
        /// </summary>
        public const int FilialInformadaNoDeposito = 3;
        public const int SemFilialInformada = 0;
        public const string CentroDeCusto1 = "CC001";
        public const string CentroDeCusto2 = "CC002";
        public const string CentroDeCusto3 = "CC003";
        public const string CentroDeCusto4 = "CC004";
        public const string CentroDeCusto5 = "CC005";
        public const string ObservacaoCurtaDoDeposito = "Deposito de cartao do dia";
        /// <summary>
        /// The 300-character string is the default Historico in ObterDepositoParaIncluir, so a test
        /// can cover long text without passing its own value.
        /// </summary>
        public static readonly string ObservacaoLongaDoDeposito = new('O', 300);
        public const int ComprovanteId1 = 501;
        public const int ComprovanteId2 = 502;
        public const int PrimeiroDeposito = 1;
        public const int PrimeiraTransacao = 1;
        public const int SegundoDeposito = 2;
        public const int SegundaTransacao = 2;
        public const string Deposito = "V";
        /// <summary>
        /// Both commissions have three decimal places, and together they sum to 12.626.
        /// </summary>
        public const decimal ComissaoDoComprovante1 = 10.125m;
        public const decimal ComissaoDoComprovante2 = 2.501m;
        public const int DepositoIdParaCancelamento = 88;

        /// <summary>
        /// The first row holds the commission account and all five cost-center codes. The second
        /// row is dated one day earlier, holds the bank account, and has empty strings instead of
        /// cost-center codes.
        /// </summary>
        public static List<Dictionary<string, object>> ObterDepositoParaTeste()
        {
            return
            [
                new Dictionary<string, object>
                {
                    ["DeposId"] = PrimeiroDeposito,
                    ["DeposType"] = Deposito,
                    ["DeposNum"] = 0,
                    ["DeposDate"] = DateTime.Today,
                    ["BanckAcct"] = ContaContabilDaComissao,
                    ["Memo"] = ObservacaoCurtaDoDeposito,
                    ["TransAbs"] = PrimeiraTransacao,
                    ["ComissAct"] = ContaContabilDaComissao,
                    ["Comission"] = ComissaoDoComprovante1,
                    ["ComissDate"] = DateTime.Today,
                    ["BPLId"] = FilialInformadaNoDeposito,
                    ["OcrCode"] = CentroDeCusto1,
                    ["OcrCode2"] = CentroDeCusto2,
                    ["OcrCode3"] = CentroDeCusto3,
                    ["OcrCode4"] = CentroDeCusto4,
                    ["OcrCode5"] = CentroDeCusto5
                },
                new Dictionary<string, object>
                {
                    ["DeposId"] = SegundoDeposito,
                    ["DeposType"] = Deposito,
                    ["DeposNum"] = 1,
                    ["DeposDate"] = DateTime.Today.AddDays(-1),
                    ["BanckAcct"] = ContaContabilDoBanco,
                    ["Memo"] = ObservacaoCurtaDoDeposito,
                    ["TransAbs"] = SegundaTransacao,
                    ["ComissAct"] = ContaContabilDoBanco,
                    ["Comission"] = ComissaoDoComprovante2,
                    ["ComissDate"] = DateTime.Today.AddDays(-1),
                    ["BPLId"] = FilialInformadaNoDeposito,
                    ["OcrCode"] = string.Empty,
                    ["OcrCode2"] = string.Empty,
                    ["OcrCode3"] = string.Empty,
                    ["OcrCode4"] = string.Empty,
                    ["OcrCode5"] = string.Empty
                }
            ];
        }

        /// <summary>
        /// With the defaults, the deposit uses branch 3, has cost centers turned off but still
        /// filled with CC001 to CC005, and uses the 300-character Historico. A non-null historico
        /// replaces that text, for example ObservacaoCurtaDoDeposito.
        /// </summary>
        public static DepositoSap ObterDepositoParaIncluir(
            int filialId = FilialInformadaNoDeposito,
            bool habilitarCentrosDeCustos = false,
            string historico = null)
        {
            return new DepositoSap
            {
                ContaContabilBanco = ContaContabilDoBanco,
                ContaContabilComissao = ContaContabilDaComissao,
                Historico = historico ?? ObservacaoLongaDoDeposito,
                Data = DataDoDeposito,
                DataComissao = DataDaComissaoDoDeposito,
                FilialId = filialId,
                HabilitarCentrosDeCustos = habilitarCentrosDeCustos,
                CentroDeCustos1 = CentroDeCusto1,
                CentroDeCustos2 = CentroDeCusto2,
                CentroDeCustos3 = CentroDeCusto3,
                CentroDeCustos4 = CentroDeCusto4,
                CentroDeCustos5 = CentroDeCusto5,
                DepositoCartoes = ObterComprovantesParaDeposito()
            };
        }

        /// <summary>
        /// Uses the short Historico and an empty DepositoCartoes list. The cost-center flag and
        /// codes are left at their defaults.
        /// </summary>
        public static DepositoSap ObterDepositoSemComprovantes(int filialId = FilialInformadaNoDeposito)
        {
            return new DepositoSap
            {
                ContaContabilBanco = ContaContabilDoBanco,
                ContaContabilComissao = ContaContabilDaComissao,
                Historico = ObservacaoCurtaDoDeposito,
                Data = DataDoDeposito,
                DataComissao = DataDaComissaoDoDeposito,
                FilialId = filialId,
                DepositoCartoes = []
            };
        }

        /// <summary>
        /// Returns receipts 501 and 502 with commissions 10.125 and 2.501, matching the Comission
        /// values in the two rows from ObterDepositoParaTeste.
        /// </summary>
        public static List<DepositoCartaoSap> ObterComprovantesParaDeposito()
        {
            return
            [
                new DepositoCartaoSap
                {
                    ComprovanteId = ComprovanteId1,
                    ValorComissao = ComissaoDoComprovante1
                },
                new DepositoCartaoSap
                {
                    ComprovanteId = ComprovanteId2,
                    ValorComissao = ComissaoDoComprovante2
                }
            ];
        }

        /// <summary>
        /// Only DepositoId is set, to 88, and every other property keeps its default value.
        /// </summary>
        public static DepositoSap ObterDepositoParaCancelar()
        {
            return new DepositoSap
            {
                DepositoId = DepositoIdParaCancelamento
            };
        }
    }
}
