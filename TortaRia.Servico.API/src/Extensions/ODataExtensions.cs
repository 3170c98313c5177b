/*
 * Sets up OData on the MVC builder. It adds Newtonsoft JSON formatting, serves the models from
 * ODataExposedModels.GetEdmModels() under the route prefix "odata", and uses a batch handler with
 * tighter quotas.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.OData;
using Microsoft.AspNetCore.OData.Batch;
using Microsoft.AspNetCore.OData.NewtonsoftJson;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData;

namespace TortaRia.Servico.API.Extensions;

public static class ODataExtensions
{
    public static void AddODataSupport(this IMvcBuilder builder)
    {
        var batchHandler = new DefaultODataBatchHandler();
        // Batch payloads are limited to nesting depth 2 and to 10 operations per changeset.
        batchHandler.MessageQuotas.MaxNestingDepth = 2;
        batchHandler.MessageQuotas.MaxOperationsPerChangeset = 10;
        // This quota is a byte count, so the library's default message size limit is kept.
        batchHandler.MessageQuotas.MaxReceivedMessageSize = new ODataMessageQuotas().MaxReceivedMessageSize;

        builder.AddODataNewtonsoftJson()
            .AddOData(options => options.AddRouteComponents("odata", ODataExposedModels.GetEdmModels(), batchHandler)
                .Select()
                .Expand()
                .Filter()
                .OrderBy()
                .SetMaxTop(null)
                .Count());
    }
}
