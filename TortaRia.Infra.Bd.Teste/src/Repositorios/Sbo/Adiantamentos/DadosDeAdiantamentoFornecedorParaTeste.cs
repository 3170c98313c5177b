/*
 * Builds raw column dictionaries shaped like a supplier advance header and its lines, ready to
 * insert into test tables; both use the same object type constant, and a line belongs to a header
 * through the same documentoId in DocEntry.
 */
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Adiantamentos;

public static class DadosDeAdiantamentoFornecedorParaTeste
{
	internal const string CodigoDoObjeto = "204";

	/// <summary>
	/// Defaults give status C, not cancelled and 1000 paid; DocTotal and PaidSumSc both take
	/// valorPago, while DpmApplSc starts at zero.
	/// </summary>
	public static Dictionary<string, object?> ObterDocumentoParaTeste(
		int documentoId,
		string parceiroCodigo,
		string status = "C",
		string cancelado = "N",
		decimal valorPago = 1000m
	)
	{
		return new Dictionary<string, object?>
		{
			["DocEntry"] = documentoId,
			["DocNum"] = documentoId,
			["ObjType"] = CodigoDoObjeto,
			["CardCode"] = parceiroCodigo,
			["CardName"] = "Fornecedor " + parceiroCodigo,
			["DocStatus"] = status,
			["CANCELED"] = cancelado,
			["DocDate"] = DateTime.Today,
			["DocDueDate"] = DateTime.Today.AddDays(30),
			["DocTotal"] = valorPago,
			["PaidSumSc"] = valorPago,
			["DpmApplSc"] = 0m,
		};
	}

	public static Dictionary<string, object?> ObterLinhaParaTeste(
		int documentoId,
		int linhaId,
		decimal valor,
		decimal valorPago,
		decimal valorBaixado
	)
	{
		return new Dictionary<string, object?>
		{
			["DocEntry"] = documentoId,
			["LineNum"] = linhaId,
			["ObjType"] = CodigoDoObjeto,
			["BaseNetSc"] = valor,
			["PaidNetSc"] = valorPago,
			["DpApplNetS"] = valorBaixado,
		};
	}
}
