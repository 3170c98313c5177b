/*
 * Stores Arquivo records in the logged company's database and moves their content between those
 * records and disk. Record access goes through the Repositorio base, while the Id-based Remover
 * overloads issue delete statements without loading entities. Exportar writes a record's bytes
 * into a folder and records the file's creation time in Data, so a repeated export can skip the
 * write. LerArquivo builds an unsaved Arquivo from a file on disk.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Arquivo = MeldeVel.Dominio.Arquivos.Arquivo;
using ITodosOsArquivo = MeldeVel.Dominio.Arquivos.ITodosOsArquivo;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Arquivos;

public class TodosOsArquivo : Repositorio<Arquivo>, ITodosOsArquivo
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsArquivo(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao,
        mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public Arquivo ObterPor(int id)
    {
        return ObterSimplesPor(_empresaLogada.CompanyDb, s => s.Id == id);
    }

    public List<Arquivo> ObterTodos()
    {
        return ObterTodos(_empresaLogada.CompanyDb);
    }

    public List<Arquivo> ObterTodosPor(List<int> ids)
    {
        return ObterPor(_empresaLogada.CompanyDb, a => ids.Contains(a.Id));
    }

    public int Incluir(Arquivo arquivo)
    {
        var identity = IncluirComIdentity(_empresaLogada.CompanyDb, arquivo);
        return Convert.ToInt32(identity);
    }

    public void Remover(Arquivo arquivo)
    {
        Remover(_empresaLogada.CompanyDb, arquivo);
    }

    public void Remover(int arquivo)
    {
        ExecutarComTabela<Arquivo>(_empresaLogada.CompanyDb, tabela =>
        {
            tabela.Where(x => x.Id == arquivo).Delete();
            return null;
        });
    }

    public void Atualizar(Arquivo arquivo)
    {
        Atualizar(_empresaLogada.CompanyDb, arquivo);
    }

    /// <summary>
    /// Cria o arquivo exportado a partir dos parâmetros.
    /// </summary>
    /// <param name="removeSeExiste">Quando true e o arquivo já existir ele é removido antes de ser criado</param>
    public string Exportar(Arquivo arquivo, string caminho, bool removeSeExiste, bool usarIdAoCriar = true)
    {
        if (arquivo == null) return null;

        // With usarIdAoCriar the name is Id, an underscore and Nome: Id 7 and Nome "nota.pdf" give
        // "7_nota.pdf" under caminho. Without it, Nome alone is used, and a null Nome leaves just
        // caminho.
        var nome = Path.Combine(caminho, (usarIdAoCriar ? $"{arquivo.Id}_{arquivo.Nome}" : arquivo.Nome ?? ""));
        var infoArquivo = new FileInfo(nome);

        if (removeSeExiste && infoArquivo.Exists)
            File.Delete(nome);

        infoArquivo = new FileInfo(nome);

        // Despite its name this is an inequality test. Any difference between the file's creation
        // time and Data, earlier or later, as formatted with the invariant culture, forces a
        // rewrite.
        var dataNovaForMenor = infoArquivo.CreationTime.ToString(CultureInfo.InvariantCulture) !=
                               arquivo.Data.ToString(CultureInfo.InvariantCulture);

        bool precisaCriar = (!infoArquivo.Exists || dataNovaForMenor);

        if (!precisaCriar) return nome;

        // MemoryStream.ToArray copies the whole stream regardless of its position, and
        // WriteAllBytes overwrites any existing file.
        File.WriteAllBytes(nome, arquivo.ConteudoMemoryStream.ToArray());

        infoArquivo = new FileInfo(nome);
        arquivo.Data = infoArquivo.CreationTime;

        // Only records already saved (Id above zero) get the new Data persisted; an unsaved one,
        // such as a record from LerArquivo, changes only in memory.
        if (arquivo.Id > 0)
        {
            Atualizar(arquivo);
        }

        return nome;
    }

    public Arquivo LerArquivo(string caminho)
    {
        if (!File.Exists(caminho)) throw new Exception($"Arquivo não existe [{caminho}]");

        var arquivo = new Arquivo();

        var infoArquivo = new FileInfo(caminho);
        arquivo.Data = infoArquivo.CreationTime;
        // Tipo gets the extension with its leading dot, such as ".pdf", while Nome keeps the full
        // file name including that extension.
        arquivo.Tipo = infoArquivo.Extension;
        arquivo.Nome = infoArquivo.Name;
        arquivo.ConteudoMemoryStream = new MemoryStream(File.ReadAllBytes(caminho));

        return arquivo;
    }

    public void Remover(List<int> arquivosIds)
    {
        ExecutarComBancoETabela<Arquivo>(_empresaLogada.CompanyDb, (bd, tabela) =>
        {
            tabela.Where(t => arquivosIds.Contains(t.Id)).Delete();
            return null;
        });
    }

    public void DeletarArquivo(string caminho)
    {
        if (File.Exists(caminho))
            File.Delete(caminho);
    }
}
