using Nampula.DI.B1.Documents;
using System.Collections.Generic;

namespace TortaRia.Infra.Cobranca.Antigo.Email.Events
{
    /// <summary>
    /// Representa os argumentos do evento de envio de e-mails
    /// </summary>
    public class SendEmailArgs
    {
        /// <summary>
        /// The list starts empty rather than null. Its setter is private, so handlers can only
        /// change its contents.
        /// </summary>
        public SendEmailArgs()
        {
            BusinessPartners = new List<IBusinessPartner>();
        }        

        /// <summary>
        /// Obtém ou define se a ação será cancelada
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Obtém a lista de parceiros disponíveis para o envio, caso deseje somente alguns poderá remover com Remove e RemoveAt
        /// </summary>
        public List<IBusinessPartner> BusinessPartners { get; private set; }

        /// <summary>
        /// Adiciona um parceiro de negócios à lista
        /// </summary>
        /// <param name="businessPartner">Instancia do BusinessPartner</param>
        internal void AddBusinessPartner(IBusinessPartner businessPartner)
        {
            // Duplicates are not checked, so the same partner added twice appears twice.
            BusinessPartners.Add(businessPartner);
        }
    }

    /// <summary>
    /// Representa um parceiro de negócio
    /// </summary>
    public class BusinessPartner : IBusinessPartner
    {
        /// <summary>
        /// Obtém e define o código do parceiro
        /// </summary>
        public string CardCode { get; set; }
        /// <summary>
        /// Obtém e define o nome do parceiro
        /// </summary>
        public string CardName { get; set; }
    }
}
