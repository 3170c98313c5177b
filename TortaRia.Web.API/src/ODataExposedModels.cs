/*
 * Builds an OData entity data model from a convention builder that has no entity sets added.
 */
using Microsoft.OData.Edm;
using Microsoft.OData.ModelBuilder;

namespace TortaRia.Web.API;

public class ODataExposedModels
{
    public static IEdmModel GetEdmModels()
    {
        var builder = new ODataConventionModelBuilder();
        return builder.GetEdmModel();
    }
}
