/*
 * Builds test data for partner protest instructions and for protest instructions, each in two
 * shapes. One shape is a dictionary keyed by database column names, for inserting raw rows. The
 * other is the matching domain object with the same default values, so a test can seed a table and
 * compare what it reads back against an expected object. The list methods build their rows by
 * calling the dictionary builders with explicit arguments.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.InstrucoesDeProtesto
{
    public static class DadosDeInstrucaoDeProtestoDoParceiroParaTeste
    {
        /// <summary>
        /// Each Portuguese parameter maps to an English column key, e.g. contratoId goes under
        /// "ContractBankId". The defaults equal those of ObterInstrucaoDeProtestoDoParceiro, so
        /// calling both without arguments describes the same record.
        /// </summary>
        public static Dictionary<string, object> ObterInstrucaoDeProtestoDoParceiroParaTeste(
            int contratoId = 10,
            int empresaId = 1,
            string parceiroCodigo = "C000001",
            string parceiroNome = "Cliente um",
            int instrucaoProtestoId = 1) => new()
        {
            ["ContractBankId"] = contratoId,
            ["CompanyId"] = empresaId,
            ["CardCode"] = parceiroCodigo,
            ["CardName"] = parceiroNome,
            ["InstructionProtestId"] = instrucaoProtestoId
        };

        /// <summary>
        /// There are two rows under contract 10 for different partners, and one row under contract
        /// 20 that reuses partner "C000001" with instruction 2. Filtering by contract 10 therefore
        /// yields two rows, and filtering by partner "C000001" also yields two.
        /// </summary>
        public static List<Dictionary<string, object>> ObterInstrucoesParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterInstrucaoDeProtestoDoParceiroParaTeste(10, 1, "C000001", "Cliente um", 1),
                ObterInstrucaoDeProtestoDoParceiroParaTeste(10, 1, "C000002", "Cliente dois", 2),
                ObterInstrucaoDeProtestoDoParceiroParaTeste(20, 1, "C000001", "Cliente um", 2)
            };
        }

        /// <summary>
        /// This is the domain-object counterpart of ObterInstrucaoDeProtestoDoParceiroParaTeste,
        /// with identical defaults, for use as the expected value of a read.
        /// </summary>
        public static InstrucaoDeProtestoDoParceiro ObterInstrucaoDeProtestoDoParceiro(
            int contratoId = 10,
            int empresaId = 1,
            string parceiroCodigo = "C000001",
            string parceiroNome = "Cliente um",
            int instrucaoProtestoId = 1) => new()
        {
            ContratoId = contratoId,
            EmpresaId = empresaId,
            ParceiroCodigo = parceiroCodigo,
            ParceiroNome = parceiroNome,
            InstrucaoProtestoId = instrucaoProtestoId
        };
    }

    public static class DadosDeInstrucaoDeProtestoParaTeste
    {
        /// <summary>
        /// Each parameter maps to a column key, e.g. protestarEmDiaUtil goes under
        /// "ProtestInBusinessDays". The defaults equal those of ObterInstrucaoDeProtesto.
        /// </summary>
        public static Dictionary<string, object> ObterInstrucaoDeProtestoParaTeste(
            string descricao = "Protestar",
            int dias = 5,
            bool protestarEmDiaUtil = true,
            bool mensagemDeProtesto = true,
            bool naoProtesta = false) => new()
        {
            ["Description"] = descricao,
            ["Days"] = dias,
            ["ProtestInBusinessDays"] = protestarEmDiaUtil,
            ["MessageProtest"] = mensagemDeProtesto,
            ["NaoProtesta"] = naoProtesta
        };

        /// <summary>
        /// The first row protests after 5 days, counted in business days, with a message. The
        /// second has NaoProtesta true, zero days and both other flags false.
        /// </summary>
        public static List<Dictionary<string, object>> ObterInstrucoesParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterInstrucaoDeProtestoParaTeste("Protestar", 5, true, true, false),
                ObterInstrucaoDeProtestoParaTeste("Nao protestar", 0, false, false, true)
            };
        }

        /// <summary>
        /// This is the domain-object counterpart of ObterInstrucaoDeProtestoParaTeste and takes the
        /// same defaults.
        /// </summary>
        public static InstrucaoDeProtesto ObterInstrucaoDeProtesto(
            string descricao = "Protestar",
            int dias = 5,
            bool protestarEmDiaUtil = true,
            bool mensagemDeProtesto = true,
            bool naoProtesta = false) => new()
        {
            Descricao = descricao,
            Dias = dias,
            ProtestarEmDiaUtil = protestarEmDiaUtil,
            MensagemDeProtesto = mensagemDeProtesto,
            NaoProtesta = naoProtesta
        };
    }
}
