namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

using Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Xmls;
using System.Text;

/// <summary>
/// Builds the XML of a business partner (object 2, OCRD) for the DI API: each field is compared with
/// its stored counterpart, so only what changed is written.
/// </summary>
public class ConversaoParceiroEmXml
{
    private const int CodigoDoObjetoParceiro = 2;

    public string ObterXml(Parceiro parceiroDoSap, Parceiro parceiroDoBancoDeDados = null)
    {
        // With no stored version, every field is compared against an empty partner.
        parceiroDoBancoDeDados = parceiroDoBancoDeDados ?? new Parceiro();

        return new StringBuilder()
            .AppendXmlBomFor(CodigoDoObjetoParceiro,
                bom => bom.AppendGroup("BusinessPartners",
                    parceiros => parceiros.AppendRow(row => AppendBusinessPartner(row, parceiroDoSap, parceiroDoBancoDeDados))))
            .ToString();
    }

    private static void AppendBusinessPartner(StringBuilder row, Parceiro parceiroDoSap, Parceiro parceiroDoBancoDeDados)
    {
        row.Append("CardCode", parceiroDoSap, parceiroDoBancoDeDados, p => p.Codigo, true)
           .Append("CardName", parceiroDoSap, parceiroDoBancoDeDados, p => p.Nome)
           .Append("CardForeignName", parceiroDoSap, parceiroDoBancoDeDados, p => p.NomeFantasia)
           .Append("AliasName", parceiroDoSap, parceiroDoBancoDeDados, p => p.Apelido)
           .Append("Phone1", parceiroDoSap, parceiroDoBancoDeDados, p => p.Telefone1)
           .Append("Phone2", parceiroDoSap, parceiroDoBancoDeDados, p => p.Telefone2)
           .Append("Cellular", parceiroDoSap, parceiroDoBancoDeDados, p => p.Celular)
           .Append("EmailAddress", parceiroDoSap, parceiroDoBancoDeDados, p => p.Email)
           .Append("ContactPerson", parceiroDoSap, parceiroDoBancoDeDados, p => p.CntctPrsn)
           .Append("FreeText", parceiroDoSap, parceiroDoBancoDeDados, p => p.Observacoes)
           .AppendUserFields(parceiroDoSap.CamposDeUsuario, parceiroDoBancoDeDados.CamposDeUsuario);
    }
}
