/*
 * Keeps a per-CNPJ cache of validation results. The list is stored as each entry's ToString joined
 * with '|' and encrypted with the fixed key, and it is read back by decrypting and splitting.
 * CNPJs are compared after stripping '.', '/' and '-'.
 */
namespace LicenseControlLib.ApiRequests.Models;

public static class ServicoVerificacaoDeCnpj
{
    private const string KeyHash = "ENCRYPTION_KEY_PLACEHOLDER";

    public static string ObterStringParaLista(List<CNPJVerificado> lista)
    {
        IEnumerable<string> values = lista.Select(x => x.ToString());
        var encryptString = LicenseServiceEncryptAndDecrypt.Encrypt(string.Join("|", values), KeyHash);
        return encryptString;
    }

    public static List<CNPJVerificado> ObterListaParaString(string valores)
    {
        if (valores == null)
            return new List<CNPJVerificado>();

        valores = LicenseServiceEncryptAndDecrypt.Decrypt(valores, KeyHash);
        // The round trip depends on each entry's ToString output being accepted by the
        // CNPJVerificado string constructor.
        return valores.Split('|').Select(x => new CNPJVerificado(x)).ToList();
    }

    public static void AtualizarListaComCNPJ(List<CNPJVerificado> lista, string cnpj, bool valido)
    {
        // Null becomes empty; "12.345.678/0001-90" becomes "12345678000190", which serves both as
        // the lookup key and as the stored value.
        var semFormatacao = cnpj = (cnpj ?? string.Empty).Replace(".", string.Empty).Replace("/", string.Empty).Replace("-", string.Empty);

        var cnpjDaLista = lista.FirstOrDefault(x => x.CNPJ == semFormatacao);
        if (cnpjDaLista != null)
        {
            cnpjDaLista.Valido = valido;
            cnpjDaLista.UltimaVerificacao = DateTime.Now;
            return;
        }

        lista.Add(new CNPJVerificado() { CNPJ = cnpj, UltimaVerificacao = DateTime.Now, Valido = valido });
    }

    public static bool? CNPJValidoLocalmente(List<CNPJVerificado> lista, string cnpj)
    {
        var semFormatacao = cnpj = (cnpj ?? string.Empty).Replace(".", string.Empty).Replace("/", string.Empty).Replace("-", string.Empty);

        var cnpjDaLista = lista.FirstOrDefault(x => x.CNPJ == semFormatacao);
        // Null means there is no usable cached answer: either the CNPJ is unknown or EhMesmoDia
        // returned false.
        if (cnpjDaLista == null || !cnpjDaLista.EhMesmoDia())
            return null;

        return cnpjDaLista.Valido;
    }
}
