/*
 * A machine-level lock on the API simulation. Simulation is enabled only when an environment
 * variable holds a code whose SHA-256, written as uppercase hex without dashes, equals the stored
 * hash. Habilitada answers yes or no, and ValidarHabilitada throws SimulacaoDeApiException with a
 * fixed message when the lock is not enabled. The overloads that take a hash check against a hash
 * supplied by the caller instead of the stored one.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// O recurso de simulação de API só é liberado nas máquinas em que uma variável de
    /// ambiente é definida com o código secreto correto, armazenado em hash neste código.
    /// </summary>
    public static class TravaDeSimulacaoDeApi
    {
        private const string VariavelDeHabilitacao = "TORTARIA_SIMULACAO_API";
        public const string MensagemSimulacaoNaoHabilitada = "O ambiente de API [Simulação] não está habilitado nesta máquina. Altere o tipo de ambiente da API.";
        /// <summary>
        /// Hash SHA256 (em hexadecimal, maiúsculo) do código secreto.
        /// </summary>
        private const string HashDoCodigoDeHabilitacao = "5718F50148C8EA0E954659EDBDCE3DE80362D2092EB30E44CBBBD3903F8D92E1";

        public static bool Habilitada()
        {
            return Habilitada(HashDoCodigoDeHabilitacao);
        }

        public static bool Habilitada(string hashDoCodigoDeHabilitacao)
        {
            // The value is trimmed before hashing, so surrounding spaces do not matter. An unset
            // or blank variable counts as disabled.
            var codigo = (ObterVariavel(VariavelDeHabilitacao) ?? string.Empty).Trim();
            if (string.IsNullOrEmpty(codigo))
                return false;

            // An ordinal comparison is case-sensitive, so the expected hash must be uppercase to
            // match the output of ObterHash.
            return string.Equals(ObterHash(codigo), hashDoCodigoDeHabilitacao, StringComparison.Ordinal);
        }

        private static string ObterHash(string valor)
        {
            using (var sha256 = SHA256.Create())
            {
                var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(valor));
                // BitConverter.ToString gives pairs such as "5A-0F". Removing the dashes leaves 64
                // uppercase hex characters for the 32-byte hash.
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        public static void ValidarHabilitada()
        {
            ValidarHabilitada(HashDoCodigoDeHabilitacao);
        }

        public static void ValidarHabilitada(string hashDoCodigoDeHabilitacao)
        {
            if (Habilitada(hashDoCodigoDeHabilitacao))
                return;

            throw new SimulacaoDeApiException(MensagemSimulacaoNaoHabilitada);
        }

        private static string ObterVariavel(string nome)
        {
            // The process environment is checked first. On Windows the machine-scope lookup reads
            // the current stored value, so it also finds a machine variable set after the process
            // started.
            return Environment.GetEnvironmentVariable(nome) ?? Environment.GetEnvironmentVariable(nome, EnvironmentVariableTarget.Machine);
        }
    }
}
