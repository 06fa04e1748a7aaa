/*
 * Looks up a street address for a longitude/latitude pair on a background thread, using the
 * geocoding service's XML endpoint. Run starts a thread that builds the request URL, loads the XML
 * response, reads its status and, on OK, copies the address components into an Address object. The
 * results are left in fields that callers read through the read-only properties once
 * response_ready is true or OnFinished has been raised. Failed requests are retried up to three
 * times in total, with a blocking wait between attempts.
 */
using System;
using System.Text;
using System.Globalization;
using Utils;
using System.Xml;
using System.Threading;

namespace GeoLoc
{
    public class ReverseGeocoder
    {
        /// <summary>
        /// Raised once per lookup, on the worker thread rather than the caller's thread, after
        /// response_ready has been set.
        /// </summary>
        public event Action<ReverseGeocoder> OnFinished;

        private string _service_key = string.Empty;
        private double _longitude;
        private double _latitude;
        private bool _response_ready;
        private Address _address;
        private bool _address_found;
        private string _error_msg = string.Empty;

        public Address address { get { return _address; } }
        public bool response_ready { get { return _response_ready; } }
        public bool address_found { get { return _address_found; } }
        public string error_msg { get { return _error_msg; } }


        /// <summary>
        /// The constructor takes longitude first, but the request URL puts latitude first.
        /// </summary>
        public ReverseGeocoder(string service_key, double longitude, double latitude)
        {
            _address = new Address();
            _service_key = service_key;

            _longitude = longitude;
            _latitude = latitude;
        }

        /// <summary>
        /// Each call starts a separate thread that runs one full lookup and writes into the same
        /// fields.
        /// </summary>
        public void Run()
        {
            Thread t = new Thread(new ThreadStart(DoReverseGeocoding));
            t.Start();
        }

        private void DoReverseGeocoding()
        {
            string long_name = string.Empty;
            string short_name = string.Empty;
            string type = string.Empty;
            bool retry_required = false;
            // Each exception decrements this counter, so an exception on every try gives attempts
            // at 3, 2 and 1, and the loop ends at 0.
            int retries = 3;

            XmlNode xnode;
            StringBuilder sb;

            XmlDocument xmld = new XmlDocument();

            do
            {
                // Only an exception sets this again, so any status the service returns, even an
                // error status, ends the loop after that attempt.
                retry_required = false;
                try
                {
                    sb = new StringBuilder();

                    sb.Append("https://maps.googleapis.com/maps/api/geocode/xml?latlng=");
                    // The invariant culture always writes a decimal point, so 48.8566 never
                    // becomes "48,8566", which would clash with the comma between latitude and
                    // longitude.
                    sb.Append(_latitude.ToString(CultureInfo.InvariantCulture));
                    sb.Append(",");
                    sb.Append(_longitude.ToString(CultureInfo.InvariantCulture));
                    sb.Append("&key=");
                    sb.Append(_service_key);

                    XmlReaderSettings settings = new XmlReaderSettings();
                    // A response that contains a DTD makes the reader throw, and that exception
                    // takes the retry path below.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    using (XmlReader reader = XmlReader.Create(sb.ToString(), settings))
                    {
                        xmld.Load(reader);
                    }

                    // If the response has no status element, xnode is null, and reading InnerText
                    // throws into the retry path.
                    xnode = xmld.SelectSingleNode("//GeocodeResponse/status");
                    // The status comparisons ignore case.
                    if (String.Compare(xnode.InnerText, "OVER_QUERY_LIMIT", true) == 0)
                    {
                        _error_msg = "Geocoding service not available at this moment";
                        _address_found = false;
                    }
                    else if (String.Compare(xnode.InnerText, "REQUEST_DENIED", true) == 0)
                    {
                        _error_msg = "Geocoding service not available at this moment";
                        _address_found = false;
                    }
                    else if (String.Compare(xnode.InnerText, "UNKNOWN_ERROR", true) == 0)
                    {
                        _error_msg = "Geocoding service not available at this moment";
                        _address_found = false;
                    }
                    else if (String.Compare(xnode.InnerText, "ZERO_RESULTS", true) == 0)
                    {
                        _error_msg = "No data available for the specified location";
                        _address_found = false;
                    }
                    else if (String.Compare(xnode.InnerText, "OK", true) == 0)
                    {
                        // This takes the formatted_address of the first result in document order,
                        // while the component loop below reads the components of every result.
                        xnode = xmld.SelectSingleNode("//GeocodeResponse/result/formatted_address");

                        XmlNodeList xnl = xmld.SelectNodes("//GeocodeResponse/result/address_component");
                        // When several components share a type, the later one overwrites the
                        // earlier one, so later results can replace values taken from the first
                        // result.
                        foreach (XmlNode n in xnl)
                        {
                            try
                            {
                                long_name = n["long_name"].InnerText;
                                short_name = n["short_name"].InnerText;
                                // This reads the component's first type element only, and types
                                // not matched below are ignored.
                                type = n["type"].InnerText;

                                switch (type)
                                {
                                    case "country":
                                        _address.country_long = long_name;
                                        _address.country_short = short_name;
                                        break;

                                    case "street_number":
                                        _address.street_number = long_name;
                                        break;

                                    case "route":
                                        _address.route = long_name;
                                        break;

                                    case "locality":
                                        _address.locality = long_name;
                                        break;

                                    case "sublocality":
                                        _address.sublocality = long_name;
                                        break;

                                    case "neighborhood":
                                        _address.neighborhood = long_name;
                                        break;

                                    case "colloquial_area":
                                        _address.colloquial_area = long_name;
                                        break;

                                    case "administrative_area_level_1":
                                        _address.administrative_area_level_1 = long_name;
                                        break;

                                    case "administrative_area_level_2":
                                        _address.administrative_area_level_2 = long_name;
                                        break;

                                    case "administrative_area_level_3":
                                        _address.administrative_area_level_3 = long_name;
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A component with a missing child element is reported and
                                // skipped, and the rest of the components are still read.
                                ExceptionUtils.ReportProblem(ex);
                            }
                        }

                        // If the response has no formatted_address, this throws, and the attempt
                        // is handled like a failed request.
                        _address.full_address = xnode.InnerText;

                        _error_msg = string.Empty;
                        _address_found = true;
                    }
                    else
                    {
                        // Any status not tested above ends the lookup without a retry.
                        _error_msg = "The geocoding service has changed its policy and is no longer working";
                        _address_found = false;
                    }
                }
                catch (Exception ex)
                {
                    retry_required = true;
                    retries--;

                    // Only the last exception's message is kept, unless a later attempt overwrites
                    // it or clears it on success.
                    _error_msg = "(Address lookup failed: ) " + ex.Message;

                    // Blocks the worker thread before the next attempt. It also runs after the
                    // final failed attempt, before the loop ends.
                    Waiter w = new Waiter(1000);
                    w.WaitUntilCompletionBlocking();
                }

            } while (!_address_found && retry_required && retries > 0);

            // This is set only after all the address fields and error_msg have been written, so
            // callers can poll it before reading them.
            _response_ready = true;

            OnFinished.SafeInvoke(this);
        }
    }
}
