/*
 * Creates SAP Business One attachment records (Attachments2) through the DI API and links them to
 * journal entries, vendor payments and documents. Adicionar builds a record from an AnexoSbo and
 * writes the new key back onto that same instance. The three Vincular methods filter the given ids
 * by document type and load each target document. They then either append a line to the document's
 * existing attachment record or call Adicionar and point the document at the new key. Each target
 * gets its own controle from _controleDeTransacao, which is completed before moving to the next.
 */
using System;
using System.IO;
using SAPbobsCOM;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.Tipos.Extensoes;
using static SAPbobsCOM.BoObjectTypes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;

public class TodosOsAnexosSbo : Repositorio<AnexoSbo>, ITodosOsAnexosSbo
{
	private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
	private readonly IControleDeTransacao _controleDeTransacao;
	private readonly IUsuarioConectado _usuarioConectado;
	private readonly ITodosSboVersion _todosSboVersion;
	private readonly ITodosOsContaPagarDoSap _todosOsContaPagarDoSap;
	private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
	private readonly ITodosOsDiretorioAnexo _todosOsDiretorioAnexo;
	/// <summary>
	/// DI API Add and Update return 0 on success, so any other value is treated as failure. The
	/// same constant is the fallback key when a lookup query returns no row, which normally makes
	/// GetByKey fail and sends the loop to the create branch.
	/// </summary>
	private const int NumeroZero = 0;

	public TodosOsAnexosSbo(IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao,
		IUsuarioConectado usuarioConectado, ITodosSboVersion todosSboVersion,
		ITodosOsContaPagarDoSap todosOsContaPagarDoSap,
		ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
		ITodosOsDiretorioAnexo todosOsDiretorioAnexo, MapeamentoCache mapeamentoCache)
		: base(controleDeTransacao, mapeamentoCache)
	{
		_empresaDoSapConectada = empresaDoSapConectada;
		_controleDeTransacao = controleDeTransacao;
		_usuarioConectado = usuarioConectado;
		_todosSboVersion = todosSboVersion;
		_todosOsContaPagarDoSap = todosOsContaPagarDoSap;
		_todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
		_todosOsDiretorioAnexo = todosOsDiretorioAnexo;
	}

	protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
	{
	}

	/// <summary>
	/// Both paths are resolved to full paths, and a separator is appended to the base so that
	/// "C:\anexos" does not match "C:\anexos2\x.pdf". A null or empty directory means the current
	/// working directory, and case is ignored. For example, "C:\anexos" with "C:\anexos\..\x.pdf"
	/// resolves to "C:\x.pdf" and gives false.
	/// </summary>
	protected static bool EstaDentroDoDiretorio(string? diretorio, string caminho)
	{
		var diretorioBase = Path.GetFullPath(string.IsNullOrEmpty(diretorio) ? "." : diretorio);
		if (!diretorioBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
			diretorioBase += Path.DirectorySeparatorChar;
		return Path.GetFullPath(caminho).StartsWith(diretorioBase, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Both lookups query the connected company's database and return null when no row matches.
	/// </summary>
	public AnexoSbo? ObterPor(int codigo)
		=> Executar(_empresaDoSapConectada.CompanyDb, db => ObterTabela(db).FirstOrDefault(c => c.Codigo == codigo));
	
	public AnexoSbo? ObterPor(string nomeArquivo)
		=> Executar(_empresaDoSapConectada.CompanyDb, db => ObterTabela(db).FirstOrDefault(c => c.NomeArquivo == nomeArquivo));

	/// <summary>
	/// Only the first element is attached; an empty list falls back to a blank AnexoSbo.
	/// </summary>
	public virtual void Adicionar(List<AnexoSbo> anexos)
	{
		var anexo = anexos.FirstOrDefault() ?? new AnexoSbo();
		string aDiretorioDeAnexo = _todosOsDiretorioAnexo.Obter().DiretorioDestinoAnexo!;
		using var controle = _controleDeTransacao.Crie();
		ICompany company = controle.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
		
		
		// A file of the same name already in the destination folder is deleted, but only when the
		// combined path stays inside that folder, so a name like "..\x.pdf" deletes nothing.
		string pastaArquivo = Path.Combine(aDiretorioDeAnexo, anexo.NomeArquivo!);
		if (EstaDentroDoDiretorio(aDiretorioDeAnexo, pastaArquivo) && File.Exists(pastaArquivo))
			File.Delete(pastaArquivo);
		var anexoSap = (Attachments2) company.GetBusinessObject(BoObjectTypes.oAttachments2);
		anexoSap.Lines.Add();
		// SourcePath is the folder the file is read from, and FileName drops the extension, e.g.
		// "nota.pdf" becomes "nota".
		anexoSap.Lines.SourcePath = anexo.DiretorioAnexo;
		anexoSap.Lines.FileName = Path.ChangeExtension(anexo.NomeArquivo!, null);
		
		
		// An explicit extension wins after RemovaSimbolos. Only when that result is null is the
		// text after the last dot of the file name used, e.g. "nf.123.pdf" gives "pdf".
		anexoSap.Lines.FileExtension = anexo.ExtensaoArquivo.RemovaSimbolos() ?? Path.GetExtension(anexo.NomeArquivo!).TrimStart('.');
		
		// On failure the exception carries the company's last error code and description, and
		// controle is disposed without Complete.
		if (anexoSap.Add() != NumeroZero)
		{
			throw new Exception(ConvertExtentions.Fmt("{0} - {1}", company.GetLastErrorCode(),
				company.GetLastErrorDescription()));
		}
		// The key of the created record is stored on the caller's instance. The Vincular methods
		// wrap their AnexoSbo in a new list, so they read this Codigo right after calling
		// Adicionar.
		var numero = company.GetNewObjectKey().To<int>();
		anexo.Codigo = numero;
		anexo.DiretorioDestino = aDiretorioDeAnexo;
		controle.Complete();
	}

	public virtual void VincularAnexoLcm(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo)
	{
		// When EhSap10OuSuperior is false, the method returns without touching anything.
		if (!_todosSboVersion.EhSap10OuSuperior()) return;
		string aDiretorioDeAnexo = _todosOsDiretorioAnexo.Obter().DiretorioDestinoAnexo!;
		var documentosId = idDoDocumentos.Where(c => c.TipoDoDocumento == (int)TipoDocumentoEnum.LancamentoContabilManualDePagamento).Select(x => x.DocumentoId).ToList();
		var lancamentosContabil = _todosOsLancamentoContabilDoSap.ObterPor(documentosId);
		foreach (var lancamentoContabil in lancamentosContabil)
		{
			using var controle = _controleDeTransacao.Crie();
			var company = controle.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
			var anexoSap = (Attachments2) company.GetBusinessObject(BoObjectTypes.oAttachments2);
			
			// AtcEntry is aliased to Codigo so the single column maps onto AnexoSbo.
			var buscarAnexoId = company.SqlExecute<AnexoSbo>(
				$"SELECT \"AtcEntry\" AS \"Codigo\" FROM OJDT WHERE \"TransId\" = {lancamentoContabil.TransacaoId}");

			if (anexoSap.GetByKey(buscarAnexoId?.FirstOrDefault()?.Codigo ?? NumeroZero))
			{
				// A positive Codigo leaves the existing attachment untouched. Adicionar sets
				// Codigo, so once one entry has taken the create branch, every later entry that
				// already has an attachment is skipped here.
				if (anexoSbo.Codigo > decimal.Zero)
				{
					controle.Complete();
					continue;
				}
				
				string pastaArquivo = Path.Combine(aDiretorioDeAnexo, anexoSbo.NomeArquivo ?? "");
				if (EstaDentroDoDiretorio(aDiretorioDeAnexo, pastaArquivo) && File.Exists(pastaArquivo))
					File.Delete(pastaArquivo);
				
				anexoSap.Lines.Add();
				anexoSap.Lines.SourcePath = anexoSbo.DiretorioAnexo;
				anexoSap.Lines.FileName = Path.ChangeExtension(anexoSbo.NomeArquivo, null);
				anexoSap.Lines.FileExtension = anexoSbo.ExtensaoArquivo.RemovaSimbolos() ?? Path.GetExtension(anexoSbo.NomeArquivo)?.TrimStart('.');

				if (anexoSap.Update() != NumeroZero)
				{
					controle.RollBack();
					throw new Exception(ConvertExtentions.Fmt("{0} - {1}", company.GetLastErrorCode(),
						company.GetLastErrorDescription()));
				}
			}
			else
			{
				// The new key is written to the journal entry through the repository. One object
				// carries TransacaoId plus AnexoId and the other only TransacaoId, both taken from
				// DocumentoId.
				Adicionar(new List<AnexoSbo>{anexoSbo});
				_todosOsLancamentoContabilDoSap.Atualizar(
					new LancamentoContabil {TransacaoId = lancamentoContabil.DocumentoId, AnexoId = anexoSbo.Codigo},
					new LancamentoContabil {TransacaoId = lancamentoContabil.DocumentoId});
			}
			controle.Complete();
		}
	}

	public virtual void VincularAnexoContaAPagar(List<IdDoDocumento> idDoDocumentos,AnexoSbo anexoSbo)
	{
		if (!_todosSboVersion.EhSap10OuSuperior()) return;
		
		// Only ContasAPagar ids are used, and a payment that GetByKey cannot load is skipped.
		var documentosId = idDoDocumentos.Where(c => c.TipoDoDocumento == (int)TipoDocumentoEnum.ContasAPagar).Select(x => x.DocumentoId).ToList();

		List<ContaPagar> contaPagars = _todosOsContaPagarDoSap.ObterPor(documentosId);

		foreach (var contaPagar in contaPagars)
		{
			using var controle = _controleDeTransacao.Crie();
			var company = controle.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
			var anexoSap = (Attachments2)company.GetBusinessObject(BoObjectTypes.oAttachments2);
			var pagar = (Payments) company.GetBusinessObject(oVendorPayments);
			if (!pagar.GetByKey(contaPagar.NumeroInterno))
			{
				controle.Complete();
				continue;
			}

			// The table holding AtcEntry is chosen from the payable's document type and then
			// queried by DocEntry.
			var tabela = TipoDeObjetosDoSapExtencao.ObterTabelaParaObjeto(Convert.ToInt32(contaPagar.TipoDocumento), TipoDeObjectoEnum.Normal);
            
			var anexo = company.SqlExecute<AnexoSbo>($"SELECT \"AtcEntry\" AS \"Codigo\" FROM \"{tabela}\" WHERE \"DocEntry\" = {contaPagar.NumeroInterno}");

			if (anexoSap.GetByKey(anexo?.FirstOrDefault()?.Codigo ?? NumeroZero))
			{
				if (anexoSbo.Codigo > decimal.Zero)
				{
					controle.Complete();
					continue;
				}

				// Here the file to delete is looked up under the AttachPath read from OADP rather
				// than the configured destination. With no row the path is empty, and
				// EstaDentroDoDiretorio treats it as the working directory.
				var diretorioOrigemAnexo = company.SqlExecute<AnexoSbo>("SELECT \"AttachPath\" AS \"DiretorioDestino\" FROM OADP ")
					?.FirstOrDefault()?.DiretorioDestino ?? string.Empty;
				
				string pastaArquivo = Path.Combine(diretorioOrigemAnexo, anexoSbo.NomeArquivo!);
				if (EstaDentroDoDiretorio(diretorioOrigemAnexo, pastaArquivo) && File.Exists(pastaArquivo))
					File.Delete(pastaArquivo);
				
				anexoSap.Lines.Add();
				anexoSap.Lines.SourcePath = anexoSbo.DiretorioAnexo;
				anexoSap.Lines.FileName = Path.ChangeExtension(anexoSbo.NomeArquivo, null);
				anexoSap.Lines.FileExtension = anexoSbo.ExtensaoArquivo?.RemovaSimbolos() ?? Path.GetExtension(anexoSbo.NomeArquivo)?.TrimStart('.');

				if (anexoSap.Update() != NumeroZero)
				{
					controle.RollBack();
					throw new Exception(ConvertExtentions.Fmt("{0} - {1}", company.GetLastErrorCode(),
						company.GetLastErrorDescription()));
				}
			}
			else
			{
				Adicionar(new List<AnexoSbo>{anexoSbo});
                    
				// The attachment key is set by editing the payment's XML: an AttachmentEntry
				// element is inserted before the closing row tag, read back with Browser.ReadXml
				// and saved. If the XML lacks the exact text "</row></Payments>", Replace changes
				// nothing and the update runs without the key.
				var xml = pagar.GetAsXML();
				xml = xml.Replace("</row></Payments>",
					$"<AttachmentEntry>{anexoSbo.Codigo}</AttachmentEntry>\n</row>\n</Payments>");

				pagar.Browser.ReadXml(xml, 0);
				if (pagar.Update() != NumeroZero)
					throw new Exception(ConvertExtentions.Fmt("{0} - {1}", company.GetLastErrorCode(),
						company.GetLastErrorDescription()));
			}
			controle.Complete();
		}
	}

	public virtual void VincularAnexoNota(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo)
	{
		// Only ids whose TipoDoDocumento is in this list are processed, and the number is cast
		// straight to BoObjectTypes to create the document object. No version check applies here.
		var documentoParaAtualizar = new List<int> { 18, 19, 204, 14 };
		var documentos = idDoDocumentos.Where(c => documentoParaAtualizar.Contains(c.TipoDoDocumento));
		string aDiretorioDeAnexo = _todosOsDiretorioAnexo.Obter().DiretorioDestinoAnexo??"";
		foreach (var documento in documentos)
		{
			using var controle = _controleDeTransacao.Crie();
			var company = controle.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
			var documentoSap = (Documents)company.GetBusinessObject((BoObjectTypes)documento.TipoDoDocumento);

			if (!documentoSap.GetByKey(documento.DocumentoId))
			{
				controle.Complete();
				continue;
			}

			var anexoSap = (Attachments2)company.GetBusinessObject(BoObjectTypes.oAttachments2);

			// The document's own AttachmentEntry is the key. When that key does not load, a new
			// record is created in the else branch.
			if (anexoSap.GetByKey(documentoSap.AttachmentEntry))
			{
				var contemAnexo = false;
				
				// A file counts as already attached when its name without the extension matches, so
				// "nota.pdf" and "nota.xml" are treated as the same file.
				for (int i = 0; i < anexoSap.Lines.Count; i++)
				{
					anexoSap.Lines.SetCurrentLine(i);
					var nomeAnexo = anexoSap.Lines.FileName;
					if (Path.ChangeExtension(anexoSbo.NomeArquivo, null) == nomeAnexo)
					{
						contemAnexo = true;
						break;
					}
				}

				// When a file with the same base name is already attached, the record is left as
				// is and the loop moves to the next document.
				if (contemAnexo)
					continue;
				
				string pastaArquivo = Path.Combine(aDiretorioDeAnexo, anexoSbo.NomeArquivo ?? "");
				if (EstaDentroDoDiretorio(aDiretorioDeAnexo, pastaArquivo) && File.Exists(pastaArquivo))
					File.Delete(pastaArquivo);

				anexoSap.Lines.Add();
				anexoSap.Lines.SourcePath = anexoSbo.DiretorioAnexo;
				anexoSap.Lines.FileName = Path.ChangeExtension(anexoSbo.NomeArquivo, null);
				
				anexoSap.Lines.FileExtension = anexoSbo.ExtensaoArquivo?.RemovaSimbolos() ?? Path.GetExtension(anexoSbo.NomeArquivo)?.TrimStart('.');

				if (anexoSap.Update() != NumeroZero)
				{
					controle.RollBack();
					throw new Exception(ConvertExtentions.Fmt("{0} - {1}", company.GetLastErrorCode(),
						company.GetLastErrorDescription()));
				}
			}
			else
			{
				Adicionar(new List<AnexoSbo>{anexoSbo});
				// The document is pointed at the newly created attachment. A failed Update is
				// reported as in the other branches.
				documentoSap.AttachmentEntry = anexoSbo.Codigo;
				if (documentoSap.Update() != NumeroZero)
				{
					controle.RollBack();
					throw new Exception(ConvertExtentions.Fmt("{0} - {1}", company.GetLastErrorCode(),
						company.GetLastErrorDescription()));
				}
			}
			
			controle.Complete();
		}
	}

}
