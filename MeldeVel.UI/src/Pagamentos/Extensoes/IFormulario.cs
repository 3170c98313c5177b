/*
 * Generic form contract holding a T instance, its ControleDeTela<T> list and the one currently
 * active.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    public interface IFormulario<T>
    {
        T Classe { get; set; }
        List<ControleDeTela<T>> Controles { get; set; }
        ControleDeTela<T> ControleCorrente { get; set; }
    }
}
