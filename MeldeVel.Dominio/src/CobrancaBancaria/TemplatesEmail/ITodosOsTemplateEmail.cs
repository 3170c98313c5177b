using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// Repository of templates; Adicionar returns the code of the new template.
    /// </summary>
    public interface ITodosOsTemplateEmail
    {
        TemplateEmail ObterPor(int codigo);
        List<TemplateEmail> ObterPor(List<int> codigos);
        List<TemplateEmail> ObterPor(params IFiltroTemplateEmail[] filtros);
        List<TemplateEmail> ObterTodos();
        int Adicionar(TemplateEmail templateEmail);
        void Atualizar(TemplateEmail templateEmail);
        void DeletarPor(int codigo);
    }
}
