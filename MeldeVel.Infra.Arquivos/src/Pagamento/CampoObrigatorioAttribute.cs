/*
 * Marks a field as required and carries an optional default value in ValorPadrao, stored exactly
 * as given. The attribute itself enforces nothing, so its effect depends entirely on whatever
 * reads it by reflection.
 */
using System;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    /// <summary>
    /// Indica que o campo é obrigatório ficando valorPadrao como null somente para campos numéricos,
    /// para campos string valor padrão é "", passveis de nulo.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class CampoObrigatorioAttribute : Attribute
    {
        /// <summary>
        /// Cria um novo atributo para dizer que o campo ao qual se aplica é de preenchimento obrigatório.
        /// </summary>
        public CampoObrigatorioAttribute()
        {
            // The parameterless form leaves ValorPadrao null.
            this.ValorPadrao = null;
        }

        public CampoObrigatorioAttribute(object valorPadrao)
        {
            this.ValorPadrao = valorPadrao;
        }

        /// <summary>
        /// Representa o valor padrão atribuído caso seja necessário criar algum campo que o layout do banco requeira.
        /// </summary>
        public object ValorPadrao { get; set; }
    }
}
