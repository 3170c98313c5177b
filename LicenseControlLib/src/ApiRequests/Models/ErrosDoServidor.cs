/*
 * Server error codes, each member named by its code and carrying a Portuguese Description of its
 * meaning. Members take implicit values in declaration order, so their values do not match the
 * digits in their names.
 */
using System.ComponentModel;

namespace LicenseControlLib.ApiRequests.Models;

public enum ErrosDoServidor
{
  [Description("Licença não encontrada")]
  L001,
  [Description("Sistema não encontrado")]
  L002,
  [Description("Sistema não encontrado para Licença")]
  L003,
  [Description("Pedido não encontrado")]
  L004,
  [Description("Parceiro não encontrado")]
  L005,
  [Description("Parceiro nem pedido encontrado para licença")]
  L006,
  [Description("Licença expirada")]
  L007,
  [Description("Sistema Bloqueado ou Inativo")]
  L008,
  [Description("Pedido cancelado")]
  L009,
  [Description("Pedido bloqueado")]
  L010,
  [Description("Pedido é rascunho")]
  L011,
  [Description("Usuarios excedem quantidade contratada")]
  L012,
  [Description("CNPJ's não contratados presentes no SAP")]
  L013,
  [Description("Produto da licenca não encontrado no pedido")]
  L014,
  [Description("Produto da licenca cancelado no pedido")]
  L015,
  [Description("Produto da licenca bloqueado no pedido")]
  L016,
  /// <summary>
  /// Numbering skips here: L019 has the value 16, and there are no members for L017, L018 or L020.
  /// </summary>
  [Description("Atingido limite máximo de usuários por licença")]
  L019,
  [Description("CNPJ não é valido para produto no pedido")]
  L021,
  [Description("Produto da licenca bloqueado no pedido")]
  L999
}
