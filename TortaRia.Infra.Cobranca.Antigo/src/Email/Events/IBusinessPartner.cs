/*
 * Minimal business partner shape: a code and a name, both writable.
 */
namespace TortaRia.Infra.Cobranca.Antigo.Email.Events
{
    public interface IBusinessPartner
    {
        string CardCode { get; set; }

        string CardName { get; set; }
    }
}
