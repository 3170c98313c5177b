/*
 * Produces the OData entity data model by running a convention-based model builder and returning
 * the model it builds.
 */
using Microsoft.OData.Edm;
using Microsoft.OData.ModelBuilder;

namespace TortaRia.Servico.API;

public class ODataExposedModels
{
    public static IEdmModel GetEdmModels()
    {
        var builder = new ODataConventionModelBuilder();
        return builder.GetEdmModel();
    }
}
