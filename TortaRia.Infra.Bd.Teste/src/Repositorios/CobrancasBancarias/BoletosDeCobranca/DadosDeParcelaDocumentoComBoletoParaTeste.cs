/*
 * Builds fixed inputs for boleto repository tests: one factory for a ParcelaDocumentoComBoleto
 * object and several lists of rows, each row a dictionary from column name to value. The rows are
 * linked by DocEntry. Documents 10, 11 and 12 each have one installment. Notes 10 and 11 share one
 * list, and note 12 has a list of its own. Boletos exist for 10, 12 and 99, which has no
 * installment or note here. CompanyID 1 in the boleto and grouped rows matches the single company
 * row, and type 18 appears in every document row. Each call builds new lists, so a test may change
 * what it gets.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca
{
    /// <summary>
    /// Static and stateless: each method builds its values from literals or arguments, so calls
    /// never affect one another.
    /// </summary>
    public static class DadosDeParcelaDocumentoComBoletoParaTeste
    {
        /// <summary>
        /// Every parameter is optional, falling back to 0, null or default(DateTime), so a test
        /// passes only the fields it checks; each argument goes unchanged into its property, with
        /// no checks.
        /// </summary>
        public static ParcelaDocumentoComBoleto ObterParcelaDocumentoComBoleto(
            int documentoId = 0,
            int tipoDocumento = 0,
            int parcelaId = 0,
            DateTime vencimento = default,
            DateTime? vencimentoBoleto = null,
            string boletoId = null,
            string? nossoNumero = null,
            DateTime? dataGeracaoBoleto = null,
            string statusId = null,
            string modalidadeId = null,
            string situacaoId = null,
            string observacao = null,
            string numeroControle = null,
            string contratoId = null,
            string parcelaAgrupada = null,
            string gerarBoleto = null,
            string formaDePagamento = null,
            decimal valorParcela = 0)
        {
            // The initializer sets all eighteen properties, so an omitted argument leaves its
            // fallback value rather than whatever the constructor may have set.
            return new ParcelaDocumentoComBoleto()
            {
                DocumentoId             = documentoId,
                TipoDocumento           = tipoDocumento,
                ParcelaId               = parcelaId,
                Vencimento              = vencimento,
                VencimentoBoleto        = vencimentoBoleto,
                BoletoId                = boletoId,
                NossoNumero             = nossoNumero,
                DataGeracaoBoleto       = dataGeracaoBoleto,
                StatusId                = statusId,
                ModalidadeId            = modalidadeId,
                SituacaoId              = situacaoId,
                Observacao              = observacao,
                NumeroControle          = numeroControle,
                ContratoId              = contratoId,
                ParcelaAgrupada         = parcelaAgrupada,
                GerarBoleto             = gerarBoleto,
                FormaDePagamento        = formaDePagamento,
                ValorParcela            = valorParcela
            };
        }

        /// <summary>
        /// Returns one company row whose CompanyDb is the given database name, so the same row fits
        /// whichever database the test uses; its Id 1 is the CompanyID in the boleto and
        /// grouped-installment rows.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterEmpresas(string bancoDeDados)
        {
            return
            [
                new Dictionary<string, object?>
                {
                    ["Id"]              = 1,
                    ["CompanyDb"]       = bancoDeDados,
                    ["BPLId"]           = 1,
                    ["CompanyName"]     = "Empresa teste"
                }
            ];
        }

        /// <summary>
        /// Three open installments (Status "O"), each the only installment (InstlmntID 1, 100
        /// percent) of documents 10, 11 and 12, with nothing paid or withheld. Documents 10 and 12
        /// are flagged to generate a boleto with payment form BOL; 11 is not and uses PIX.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterParcelasDeNotaFiscalDeEntrada()
        {
            return
            [
                new Dictionary<string, object?>
                {
                    // InsTotal and DueDate equal the boleto row for the same DocEntry: 150 for 10
                    // and 350 for 12. For 11, the 250 total matches the grouped-installment row
                    // instead.
                    ["DocEntry"]        = 10,
                    ["InstlmntID"]      = 1,
                    ["DueDate"]         = new DateTime(2026, 9, 10),
                    ["InstPrcnt"]       = 100m,
                    ["InsTotal"]        = 150m,
                    ["PaidToDate"]      = 0m,
                    ["Paid"]            = 0m,
                    ["WTSum"]           = 0m,
                    ["Status"]          = "O",
                    ["ObjType"]         = "18",
                    ["U_IB_GerarBoleto"]= "1",
                    ["U_IB_FormaPgto"]  = "BOL"
                },
                new Dictionary<string, object?>
                {
                    ["DocEntry"]        = 11,
                    ["InstlmntID"]      = 1,
                    ["DueDate"]         = new DateTime(2026, 10, 10),
                    ["InstPrcnt"]       = 100m,
                    ["InsTotal"]        = 250m,
                    ["PaidToDate"]      = 0m,
                    ["Paid"]            = 0m,
                    ["WTSum"]           = 0m,
                    ["Status"]          = "O",
                    ["ObjType"]         = "18",
                    ["U_IB_GerarBoleto"]= "0",
                    ["U_IB_FormaPgto"]  = "PIX"
                },
                new Dictionary<string, object?>
                {
                    ["DocEntry"]        = 12,
                    ["InstlmntID"]      = 1,
                    ["DueDate"]         = new DateTime(2026, 11, 10),
                    ["InstPrcnt"]       = 100m,
                    ["InsTotal"]        = 350m,
                    ["PaidToDate"]      = 0m,
                    ["Paid"]            = 0m,
                    ["WTSum"]           = 0m,
                    ["Status"]          = "O",
                    ["ObjType"]         = "18",
                    ["U_IB_GerarBoleto"]= "1",
                    ["U_IB_FormaPgto"]  = "BOL"
                }
            ];
        }

        /// <summary>
        /// Holds notes 10 and 11 only; note 12 comes from its own method, so a test can load it
        /// separately.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterNotasFiscaisDeEntrada()
        {
            return
            [
                new Dictionary<string, object?>
                {
                    ["DocEntry"]        = 10,
                    ["ObjType"]         = "18"
                },
                new Dictionary<string, object?>
                {
                    ["DocEntry"]        = 11,
                    ["ObjType"]         = "18"
                }
            ];
        }

        /// <summary>
        /// Holds note 12 alone; its boleto row in ObterBoletos carries status 5, while note 10's
        /// carries status 1.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterNotaFiscalDeEntradaComBoletoCancelado()
        {
            return
            [
                new Dictionary<string, object?>
                {
                    ["DocEntry"]        = 12,
                    ["ObjType"]         = "18"
                }
            ];
        }

        /// <summary>
        /// Three boletos, all with Situation 3, mode 2 and bank contract 7, each with its own
        /// OurNumber and ControlKey. Row 99 is the only one marked IsInstGrouped. Only row 10 sets
        /// Comments, so the other two dictionaries leave that column out.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterBoletos()
        {
            return
            [
                new Dictionary<string, object?>
                {
                    // Row 10 matches installment 10 on due date and value; row 99 repeats those
                    // values, so a filter on them alone would match both rows.
                    ["DocEntry"]        = 10,
                    ["DocType"]         = 18,
                    ["InstallmentID"]   = 1,
                    ["CompanyID"]       = 1,
                    ["OurNumber"]       = "100001",
                    ["Status"]          = 1, //Status aberto
                    ["Situation"]       = 3, //Situação registrado
                    ["ModeId"]          = 2, //Boleto
                    ["DueDate"]         = new DateTime(2026, 9, 10),
                    ["InstallmentValue"]= 150m,
                    ["DateCreate"]      = new DateTime(2026, 8, 10),
                    ["ControlKey"]      = "CTRL-1",
                    ["ContractBank"]    = 7,
                    ["IsInstGrouped"]   = false,
                    ["Comments"]        = "Observação do boleto"
                },
                new Dictionary<string, object?>
                {
                    ["DocEntry"]        = 99,
                    ["DocType"]         = 18,
                    ["InstallmentID"]   = 1,
                    ["CompanyID"]       = 1,
                    ["OurNumber"]       = "100002",
                    ["Status"]          = 1, //Status aberto
                    ["Situation"]       = 3, //Situação registrado
                    ["ModeId"]          = 2, //Boleto
                    ["DueDate"]         = new DateTime(2026, 9, 10),
                    ["InstallmentValue"]= 150m,
                    ["DateCreate"]      = new DateTime(2026, 8, 10),
                    ["ControlKey"]      = "CTRL-2",
                    ["ContractBank"]    = 7,
                    ["IsInstGrouped"]   = true
                },
                new Dictionary<string, object?>
                {
                    ["DocEntry"]        = 12,
                    ["DocType"]         = 18,
                    ["InstallmentID"]   = 1,
                    ["CompanyID"]       = 1,
                    ["OurNumber"]       = "100003",
                    ["Status"]          = 5, //Status liquidado
                    ["Situation"]       = 3, //Situação registrado
                    ["ModeId"]          = 2, //Boleto
                    ["DueDate"]         = new DateTime(2026, 11, 10),
                    ["InstallmentValue"]= 350m,
                    ["DateCreate"]      = new DateTime(2026, 8, 10),
                    ["ControlKey"]      = "CTRL-3",
                    ["ContractBank"]    = 7,
                    ["IsInstGrouped"]   = false
                }
            ];
        }

        /// <summary>
        /// One grouped-installment row linking installment 1 of document 11 to BoeId 2, with that
        /// installment's value of 250 and a Document label.
        /// </summary>
        public static List<Dictionary<string, object?>> ObterParcelasAgrupadas()
        {
            return
            [
                new Dictionary<string, object?>
                {
                    ["BoeId"]           = 2,
                    ["DocEntry"]        = 11,
                    ["DocType"]         = 18,
                    ["InstallmentId"]   = 1,
                    ["InstallmentValue"]= 250m,
                    ["CompanyID"]       = 1,
                    ["Document"]        = "NF-11"
                }
            ];
        }
    }
}
