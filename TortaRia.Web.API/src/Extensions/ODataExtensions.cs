/*
 * Adds OData over Newtonsoft JSON under the "odata" route prefix. Batch requests are limited to a
 * nesting depth of 2 and 10 operations per changeset.
 */
using Microsoft.AspNetCore.OData;
using Microsoft.AspNetCore.OData.Batch;
using Microsoft.AspNetCore.OData.NewtonsoftJson;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData;

namespace TortaRia.Web.API.Extensions;

public static class ODataExtensions
{
    public static void AddODataSupport(this IMvcBuilder builder)
    {
        // The message size limit reuses the library default, read from a fresh ODataMessageQuotas.
        var batchHandler = new DefaultODataBatchHandler
        {
            MessageQuotas =
            {
                MaxNestingDepth = 2,
                MaxOperationsPerChangeset = 10,
                MaxReceivedMessageSize = new ODataMessageQuotas().MaxReceivedMessageSize
            }
        };
        // SetMaxTop(null) leaves $top uncapped, and the chained calls enable select, expand,
        // filter, orderby and count on every model.
        builder.AddODataNewtonsoftJson().AddOData(options => options
                .AddRouteComponents("odata", ODataExposedModels.GetEdmModels(), batchHandler)
                .Select()
                .Expand()
                .Filter()
                .OrderBy()
                .SetMaxTop(null)
                .Count());
    }
}
