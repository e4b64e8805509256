/*
 * Builds the XML request documents for the EC API, each an Execute element that names the method
 * and holds Parameter children. The public Build methods collect ECApiParameter objects into a
 * list, starting with the Channel parameter when channel names are given, and pass it to
 * buildExecuteMethod, which assembles the declaration, attributes and parameter elements. The add
 * helpers skip null or empty input, so an omitted argument produces no Parameter element rather
 * than an empty one.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System;
using System.Globalization;
using System.Linq;

namespace Renraro.Connector.Solnevik
{
    public static class ECApiMethodBuilder
    {
        public static XDeclaration CreateXDeclaration()
        {
            return new XDeclaration("1.0", "utf-8", "yes");
        }

        /// <summary>
        /// LINQ to XML ignores null content, so the refreshconfiguration attribute and the
        /// parameter elements are left out simply by passing null; the result always carries method
        /// and includetiming.
        /// </summary>
        private static XDocument buildExecuteMethod(ECommerceApiMethod eCommerceMethod, List<ECApiParameter> parameters = null, RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            //Sample of complete XML
            /*

            <?xml version="1.0" encoding="utf-8" standalone="yes"?>
            <Execute method="GetVersion" includetiming="true">
                <Parameter id="Channel" value="ChannelName" />
            </Execute>

            */

            return new XDocument(
                CreateXDeclaration(),
                new XElement("Execute",
                    new XAttribute("method", eCommerceMethod),
                    refreshKind == RefreshKind.Refresh ? new XAttribute("refreshconfiguration", true) : null,
                    new XAttribute("includetiming", "true"),
                    parameters != null && parameters.Count > 0 ? parameters.Select(p => p.AsXElement()) : null
                    )
                );
        }

        public static XDocument BuildGetVersion(List<string> channelNames = null, RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            return buildExecuteMethod(ECommerceApiMethod.GetVersion, createParameterListForChannels(channelNames), refreshKind);
        }

        public static XDocument BuildGetChannels(List<string> channelNames = null, RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            return buildExecuteMethod(ECommerceApiMethod.GetChannels, createParameterListForChannels(channelNames), refreshKind);
        }


        private static List<ECApiParameter> createParameterList()
        {
            return new List<ECApiParameter>();
        }

        /// <summary>
        /// With no channel names the list stays empty, so the request has no Channel filter; one
        /// name becomes a value attribute and several become Value child elements, for example
        /// ["A","B"] gives Parameter id="Channel" with Value A and Value B.
        /// </summary>
        private static List<ECApiParameter> createParameterListForChannels(List<string> channelNames)
        {
            var p = createParameterList();
            addListOfStringsToParameters("Channel", channelNames, p);
            return p;
        }

        public static XDocument BuildGetSolnevikStores(RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            var p = createParameterList();
            // Asks GetChannels only for channels whose ECommerceSystem is Solnevik, instead of
            // filtering by channel name.
            p.Add(new ECApiParameter("ECommerceSystem", ECommerceSystem.Solnevik.ToString()));
            return buildExecuteMethod(ECommerceApiMethod.GetChannels, p, refreshKind);
        }

        /// <summary>
        /// The ECommerceSystem parameter follows any Channel parameter and is added only when a
        /// system is given, so a null argument leaves the request unfiltered by system.
        /// </summary>
        public static XDocument BuildGetConfiguration(List<string> channelNames = null, ECommerceSystem? eCommerceSystem = null, RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            var p = createParameterListForChannels(channelNames);
            if (eCommerceSystem != null)
            {
                p.Add(new ECApiParameter("ECommerceSystem", eCommerceSystem.Value.ToString()));
            }
            return buildExecuteMethod(ECommerceApiMethod.GetConfiguration, p, refreshKind);
        }

        public static XDocument BuildGetCategories(List<string> channelNames = null, RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            var p = createParameterListForChannels(channelNames);
            return buildExecuteMethod(ECommerceApiMethod.GetCategories, p, refreshKind);
        }

        /// <summary>
        /// Parameters are emitted in a fixed order: Channel, Keys, IncludeMappings,
        /// ExcludeMappings, then ForceBinaryOutputKind, each present only when its argument is
        /// non-null and non-empty.
        /// </summary>
        public static XDocument BuildGetProducts(List<string> channelNames = null, List<string> keys = null, List<string> includeMappings = null, List<string> excludeMappings = null, BinaryOutputKind? forceBinaryOutputKind = null, RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            var p = createParameterListForChannels(channelNames);
            addListOfStringsToParameters("Keys", keys, p);
            addListOfStringsToParameters("IncludeMappings", includeMappings, p);
            addListOfStringsToParameters("ExcludeMappings", excludeMappings, p);

            if (forceBinaryOutputKind != null)
            {
                p.Add(new ECApiParameter("ForceBinaryOutputKind", forceBinaryOutputKind.Value.ToString()));
            }
            return buildExecuteMethod(ECommerceApiMethod.GetProducts, p, refreshKind);
        }

        /// <summary>
        /// Always asks for modification dates and passes the image mappings as IncludeMappings by
        /// their To names; the Select call needs a non-null imageMappings list.
        /// </summary>
        public static XDocument BuildGetProducts_FetchImages(List<string> channelNames = null, List<string> keys = null, List<ECMapping> imageMappings = null, BinaryOutputKind? forceBinaryOutputKind = null, RefreshKind refreshKind = RefreshKind.DoNotRefresh)
        {
            var p = createParameterListForChannels(channelNames);
            addListOfStringsToParameters("Keys", keys, p);
            addStringToParameters("IncludeModificationDates", "true", p);
            addListOfStringsToParameters("IncludeMappings", imageMappings.Select(m => m.To).ToList(), p);
            if (forceBinaryOutputKind != null)
            {
                p.Add(new ECApiParameter("ForceBinaryOutputKind", forceBinaryOutputKind.Value.ToString()));
            }
            return buildExecuteMethod(ECommerceApiMethod.GetProducts, p, refreshKind);
        }

        public static XDocument BuildGetProductsModified(
            List<string> channelNames = null,
            DateTime? modifiedFrom = null,
            DateTime? modifiedTo = null,
            List<ECMapping> includeMappings = null,
            string orderByFieldName = null,
            RefreshKind refreshKind = RefreshKind.DoNotRefresh
            )
        {
            var p = createParameterListForChannels(channelNames);
            // Mappings are passed by their To names, and includeMappings is read here directly, so
            // it needs a list despite its null default.
            addListOfStringsToParameters("IncludeMappings", includeMappings.Select(m => m.To).ToList(), p);
            // Variant mappings are excluded by the fixed "Variant.*" pattern whatever
            // includeMappings holds.
            addStringToParameters("ExcludeMappings", "Variant.*", p);

            // Each date bound is optional and independent; leaving both null sends no date range
            // at all.
            addDateToParameters("ModifiedFrom", modifiedFrom, p);
            addDateToParameters("ModifiedTo", modifiedTo, p);

            if (!string.IsNullOrEmpty(orderByFieldName))
            {
                // The null value list gives a Parameter with no value attribute and no Value
                // children, so only id and fieldname appear, e.g. "Name" becomes Parameter
                // id="OrderBy" fieldname="Name".
                p.Add(new ECApiParameter("OrderBy", null, new List<ECApiParameterAttribute> { new ECApiParameterAttribute("fieldname", orderByFieldName) }));
            }
            return buildExecuteMethod(ECommerceApiMethod.GetProducts, p, refreshKind);
        }

        private static void addStringToParameters(string parameterName, string parameterValue, List<ECApiParameter> parameters)
        {
            parameters.Add(new ECApiParameter(parameterName, parameterValue));
        }



        private static void addListOfStringsToParameters(string parameterName, IEnumerable<string> parameterValues, List<ECApiParameter> parameters)
        {
            // Count() enumerates the sequence; a null or empty sequence adds nothing, so the
            // request never holds a parameter with zero values from here.
            if (parameterValues != null && parameterValues.Count() > 0)
            {
                parameters.Add(new ECApiParameter(parameterName, parameterValues, null));
            }
        }

        private static void addDateToParameters(string parameterName, DateTime? dateTime, List<ECApiParameter> parameters)
        {
            if (dateTime != null)
            {
                // Formatting with the invariant culture keeps the date text independent of the
                // machine's regional settings.
                parameters.Add(new ECApiParameter(parameterName, dateTime.Value.ToString(ConnectorConstants.RenraroInvariantDateTimeFormat, CultureInfo.InvariantCulture)));
            }
        }
    }
}
