using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;

/// <summary>
/// Attachments for the programs that reach SAP through the Service Layer: reads go to ATC1 as in
/// TodosOsAnexosSbo; attachments are added to the "Attachments2" entity (a line appended by PATCH
/// when the document already has one) and linked by setting the document's AttachmentEntry.
/// </summary>
public class TodosOsAnexosSboSl : TodosOsAnexosSbo
{
	private const string RecursoDeAnexos = "Attachments2";
	private static readonly Dictionary<int, string> RecursosDasNotas = new()
	{
		[18] = "PurchaseInvoices",
		[19] = "PurchaseCreditNotes",
		[204] = "PurchaseDownPayments",
		[14] = "CreditNotes"
	};

	private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
	private readonly ITodosSboVersion _todosSboVersion;
	private readonly ITodosOsContaPagarDoSap _todosOsContaPagarDoSap;
	private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
	private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
	private readonly ITodosOsDiretorioAnexo _todosOsDiretorioAnexo;
	private readonly IServiceLayerApi _serviceLayerApi;

	public TodosOsAnexosSboSl(IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao,
		ITodosSboVersion todosSboVersion, ITodosOsContaPagarDoSap todosOsContaPagarDoSap,
		ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap, ITodosOsDocumentosDoSap todosOsDocumentosDoSap,
		ITodosOsDiretorioAnexo todosOsDiretorioAnexo, IServiceLayerApi serviceLayerApi, MapeamentoCache mapeamentoCache)
		: base(empresaDoSapConectada, controleDeTransacao, null, todosSboVersion, todosOsContaPagarDoSap,
			todosOsLancamentoContabilDoSap, todosOsDiretorioAnexo, mapeamentoCache)
	{
		_empresaDoSapConectada = empresaDoSapConectada;
		_todosSboVersion = todosSboVersion;
		_todosOsContaPagarDoSap = todosOsContaPagarDoSap;
		_todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
		_todosOsDocumentosDoSap = todosOsDocumentosDoSap;
		_todosOsDiretorioAnexo = todosOsDiretorioAnexo;
		_serviceLayerApi = serviceLayerApi;
	}

	/// <summary>
	/// One attachment entry holds every file sent, so all of them get its number.
	/// </summary>
	public override void Adicionar(List<AnexoSbo> anexos)
	{
		var diretorioDeAnexo = _todosOsDiretorioAnexo.Obter().DiretorioDestinoAnexo!;
		anexos.ForEach(anexo => ApagarArquivoDeDestino(diretorioDeAnexo, anexo));

		var corpo = new Dictionary<string, object> { ["Attachments2_Lines"] = anexos.Select(ObterLinha).ToList() };
		var resultado = _serviceLayerApi.ObterServiceLayer().Request(RecursoDeAnexos).PostAsync<AnexoSl>(corpo);
		resultado.Wait();

		anexos.ForEach(anexo =>
		{
			anexo.Codigo = resultado.Result.AbsoluteEntry;
			anexo.DiretorioDestino = diretorioDeAnexo;
		});
	}

	public override void VincularAnexoLcm(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo)
	{
		if (!_todosSboVersion.EhSap10OuSuperior()) return;
		var documentosId = idDoDocumentos.Where(c => c.TipoDoDocumento == (int)TipoDocumentoEnum.LancamentoContabilManualDePagamento).Select(x => x.DocumentoId).ToList();
		foreach (var lancamento in _todosOsLancamentoContabilDoSap.ObterPor(documentosId))
		{
			if (!AcrescentarAoAnexoExistente(lancamento.AnexoId, anexoSbo))
			{
				Adicionar(new List<AnexoSbo> { anexoSbo });
				_todosOsLancamentoContabilDoSap.Atualizar(
					new LancamentoContabil { TransacaoId = lancamento.TransacaoId, AnexoId = anexoSbo.Codigo },
					new LancamentoContabil { TransacaoId = lancamento.TransacaoId });
			}
		}
	}

	public override void VincularAnexoContaAPagar(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo)
	{
		if (!_todosSboVersion.EhSap10OuSuperior()) return;
		var documentosId = idDoDocumentos.Where(c => c.TipoDoDocumento == (int)TipoDocumentoEnum.ContasAPagar).Select(x => x.DocumentoId).ToList();
		foreach (var contaPagar in _todosOsContaPagarDoSap.ObterPor(documentosId))
		{
			if (!AcrescentarAoAnexoExistente(contaPagar.AnexoId, anexoSbo))
				VincularAoDocumento($"VendorPayments({contaPagar.NumeroInterno})", anexoSbo);
		}
	}

	/// <summary>
	/// A file already in the document's attachment (same name, extension aside) is not sent again.
	/// </summary>
	public override void VincularAnexoNota(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo)
	{
		var documentos = idDoDocumentos.Where(c => RecursosDasNotas.ContainsKey(c.TipoDoDocumento)).ToArray();
		if (!documentos.Any()) return;
		var nomeDoAnexo = Path.ChangeExtension(anexoSbo.NomeArquivo, null);
		foreach (var idDoDocumento in documentos)
		{
			// The resource is that of the type asked for, as the DI API form takes it.
			var documento = _todosOsDocumentosDoSap.ObterPor(null, new[] { idDoDocumento }).FirstOrDefault();
			if (documento == null) continue;
			if (documento.AnexoId > 0 && Executar(_empresaDoSapConectada.CompanyDb, db => ObterTabela(db)
				    .Any(a => a.Codigo == documento.AnexoId && a.NomeArquivo == nomeDoAnexo)))
				continue;

			if (AcrescentarAoAnexoExistente(documento.AnexoId, anexoSbo, true)) continue;
			VincularAoDocumento($"{RecursosDasNotas[idDoDocumento.TipoDoDocumento]}({idDoDocumento.DocumentoId})", anexoSbo);
			documento.AnexoId = anexoSbo.Codigo;
		}
	}

	/// <summary>
	/// Appends the file to the attachment the document already has. False when it has none. Unless
	/// told otherwise, an attachment that was already added (Codigo set) is not appended again.
	/// </summary>
	private bool AcrescentarAoAnexoExistente(int anexoId, AnexoSbo anexoSbo, bool mesmoJaAdicionado = false)
	{
		if (anexoId <= 0) return false;
		if (anexoSbo.Codigo > 0 && !mesmoJaAdicionado) return true;

		ApagarArquivoDeDestino(_todosOsDiretorioAnexo.Obter().DiretorioDestinoAnexo ?? "", anexoSbo);
		var corpo = new Dictionary<string, object> { ["Attachments2_Lines"] = new List<object> { ObterLinha(anexoSbo) } };
		_serviceLayerApi.ObterServiceLayer().Request($"{RecursoDeAnexos}({anexoId})").PatchAsync(corpo).Wait();
		return true;
	}

	private void VincularAoDocumento(string recurso, AnexoSbo anexoSbo)
	{
		Adicionar(new List<AnexoSbo> { anexoSbo });
		_serviceLayerApi.ObterServiceLayer().Request(recurso).PatchAsync(new { AttachmentEntry = anexoSbo.Codigo }).Wait();
	}

	/// <summary>
	/// SAP copies the file into the destination folder; an older copy of the same name is removed
	/// first so that it is not refused.
	/// </summary>
	private static void ApagarArquivoDeDestino(string diretorioDeAnexo, AnexoSbo anexo)
	{
		var pastaArquivo = Path.Combine(diretorioDeAnexo, anexo.NomeArquivo ?? "");
		if (EstaDentroDoDiretorio(diretorioDeAnexo, pastaArquivo) && File.Exists(pastaArquivo))
			File.Delete(pastaArquivo);
	}

	private static Dictionary<string, object?> ObterLinha(AnexoSbo anexo) => new()
	{
		["SourcePath"] = anexo.DiretorioAnexo,
		["FileName"] = Path.ChangeExtension(anexo.NomeArquivo, null),
		["FileExtension"] = anexo.ExtensaoArquivo?.RemovaSimbolos() ?? Path.GetExtension(anexo.NomeArquivo)?.TrimStart('.')
	};

	private sealed class AnexoSl
	{
		public int AbsoluteEntry { get; set; }
	}
}
