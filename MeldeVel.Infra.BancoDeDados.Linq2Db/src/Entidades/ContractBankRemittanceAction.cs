using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades;

/// <summary>
/// A row of the billing table IV_IB_ContractBankRemittanceAction, with the columns its pre-migration creates.
/// </summary>
public class ContractBankRemittanceAction
{
    public int ID { get; set; }
    public int? ContractBankID { get; set; }
    public string Code { get; set; }
    public int? Status { get; set; }
    public int? DueDateCommand { get; set; }
    public int? ChangeFieldCommand { get; set; }
    public int? DiscountComissionCommand { get; set; }
    public int? AbatementChange { get; set; }
    public bool? ProcessamentoAutomatico { get; set; }
    public bool? InclusaoDeProtestoNegativacao { get; set; }
    public bool? InclusaoDeVendor { get; set; }
}
