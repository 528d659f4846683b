/*
 * Builds the comma-separated list of ranges that a connector user's VPN should route, and keeps
 * the stored per-service range lists free of overlaps. routeIPFinder returns either the whole IPv4
 * space or the DNS server as a /32, followed by the merged ranges of every service the device has
 * switched on; those ranges are fetched through ipToRoute.api and reduced by mergeRanges. ipFilter
 * does the same reduction on incoming text plus the named list's stored entries, then writes back
 * to that list only the values it does not already hold. Both reductions rely on cidrIsInRange and
 * IpAddressIsInRange, which mask 32-bit values built from the address bytes and compare them.
 */
using mikrotikNetworking.db;
using Newtonsoft.Json;
using pLib;
using System.Net;
using System.Text.RegularExpressions;

namespace mikrotikNetworking.func;

public partial class owConnectorUser
{
	public class func
	{
		/// <summary>
		/// Seeds the "Meta" list: it passes a fixed set of single addresses and ranges, separated
		/// by comma and space, to ipFilter.
		/// </summary>
		public static async Task routeIPFinder2()
		{
			await ipFilter("157.240.253.174, 157.240.253.172, 157.240.253.167, 157.240.253.63, 157.240.253.32, 157.240.252.174, 157.240.252.172, 157.240.252.167, 157.240.252.63, 157.240.252.38," +
						   " 213.102.128.0/24, 204.15.20.0/22, 199.201.0.0/16, 185.89.0.0/16, 185.60.0.0/16, 179.60.0.0/16, 173.252.0.0/16, 164.163.191.64/26, 163.114.0.0/16," +
						   " 163.77.128.0/17, 163.70.0.0/16, 157.240.0.0/16, 147.75.0.0/16, 142.250.0.0/15, 129.134.0.0/16, 103.4.0.0/16, 102.221.0.0/16, 102.132.0.0/16," +
						   " 99.84.0.0/16, 87.245.208.0/24, 74.119.0.0/16, 69.171.0.0/16, 69.63.0.0/16, 66.220.0.0/16, 45.64.0.0/16, 31.13.0.0/16, 157.240.0.0/24, 157.240.251.0/24," +
						   " 157.240.205.0/24, 173.194.10.0/24", "Meta");
		}

		public static async Task<string> routeIPFinder(db.owConnectorUser curDevice, string dns)
		{
			var toSend = "";
			// Collects the entries of every chosen list before one merge, so a range from one
			// service that lies inside a range from another service is also removed.
			var routeEntries = new List<db.ipToRoute>();

			if (curDevice.vpnAllTraffic)
				toSend = "0.0.0.0/0";
			else if (curDevice.hideRealIP)
				toSend = "0.0.0.0/0";
			else
			{
				// The DNS server is included whatever service flags are set.
				toSend = dns + "/32";

				if (curDevice.discord1)
				{
					var tList1 = await ipToRoute.api.getData.byList("Discord", globalConst.apiKeyForDockerBot);
					routeEntries.AddRange(tList1);
				}

				if (curDevice.youtube1)
				{
					// youtube1 pulls in two lists, YouTube and Google.
					var tList1 = await ipToRoute.api.getData.byList("YouTube", globalConst.apiKeyForDockerBot);
					routeEntries.AddRange(tList1);
					var tList2 = await ipToRoute.api.getData.byList("Google", globalConst.apiKeyForDockerBot);
					routeEntries.AddRange(tList2);
				}

				if (curDevice.youtube2)
				{
					// youtube2 adds the CloudFlare list.
					var tList1 = await ipToRoute.api.getData.byList("CloudFlare", globalConst.apiKeyForDockerBot);
					routeEntries.AddRange(tList1);
				}

				if (curDevice.meta)
				{
					var tList1 = await ipToRoute.api.getData.byList("Meta", globalConst.apiKeyForDockerBot);
					routeEntries.AddRange(tList1);
				}

				// The merge runs once over the combined entries of all selected lists.
				if (routeEntries.Count > 0) toSend = toSend + ", " + mergeRanges(routeEntries);
			}

			return toSend;
		}

		/// <summary>
		///     Check if an ip address is within the range given in CIDR format
		///     Example of CIDR format is 10.1.0.0/22, where all ip numbers starting
		///     from 10.1.0.0 up to and including 10.1.3.255 are considered in range.
		/// </summary>
		/// <param name="checkIp">
		///     IP to check whether or not it is in the IP range given. The first
		///     ipv4 address found in the string is used
		/// </param>
		/// <param name="cidrIp">IP range to check given in CIDR format</param>
		/// <returns>Whether or not the ip si in the cidr range given</returns>
		/// <exception cref="ArgumentException">Thrown if either input values are null</exception>
		/// <exception cref="FormatException">
		///     When CIDR or IP format are invalid. They should never throw if the regex to filter
		///     input are valid.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		///     If bit mask from cidr is
		///     not within range [0,32]
		/// </exception>
		public static bool IpAddressIsInRange(string checkIp, string cidrIp)
		{
			//verify that check ip has any valid input
			if (string.IsNullOrEmpty(checkIp))
				throw new ArgumentException("Input string must not be null", checkIp);

			//Parse the input string into an IP address. The first ip address found is used.
			IPAddress check = ParseIPv4Addresses(checkIp)[0];

			//return comparison with ip range
			return IpAddressIsInRange(check, cidrIp);
		}

		/// <summary>
		///     attempt to parse ipv4 addresses from the string given.
		///     every ip address found in the string is returned in a list
		/// </summary>
		/// <param name="input">A string holding ip addresses</param>
		/// <returns>A list of ip addresses that could be parsed from the input string</returns>
		/// <exception cref="ArgumentException">If input string is null or empty</exception>
		public static List<IPAddress> ParseIPv4Addresses(string input)
		{
			//check input
			if (string.IsNullOrEmpty(input))
				throw new ArgumentException("Input string must not be null", input);

			//attempt to parse ip addresses directly from string
			var list = new List<IPAddress>();
			try
			{
				Regex regex =
					new("(?:(?:1\\d\\d|2[0-5][0-5]|2[0-4]\\d|0?[1-9]\\d|0?0?\\d)\\.){3}(?:1\\d\\d|2[0-5][0-5]|2[0-4]\\d|0?[1-9]\\d|0?0?\\d)");
				var matches =
					from Match match in regex.Matches(input)
					select match;

				foreach (Match match in matches)
				{
					// Each matched text is parsed again through ParseSingleIPv4Address, which
					// enforces the 0–255 range on every part.
					IPAddress ip = ParseSingleIPv4Address(match.Value);
					list.Add(ip);
				}
			}
			catch (RegexMatchTimeoutException)
			{
				// A regex timeout ends the scan, and the addresses already added are returned.
				;
			}

			//return
			return list;
		}

		public static IPAddress ParseSingleIPv4Address(string input)
		{
			//check input
			if (string.IsNullOrEmpty(input))
				throw new ArgumentException("Input string must not be null", input);

			//split ip into its major sections
			var sections = input.Trim().Split('.').ToList();
			if (sections.Count != 4)
				throw new ArgumentException("Input string was not in valid IPV4 format \"a.b.c.d\"", input);

			//covert to 4 byte array
			var ip = new byte[4];
			foreach (var i in Enumerable.Range(0, sections.Count))
			{
				//attempt parse
				if (int.TryParse(sections[i], out var val) == false)
					throw new FormatException("Unable to parse integer from " + sections[i]);

				//verify within bounds of unsigned byte
				if (0 > val || val > 255)
					throw new ArgumentOutOfRangeException(
						$"{val} not within required IP address range [0,255]");

				//assign to byte array
				ip[i] = (byte)val;
			}

			//generate IPAddress instance and return
			return new IPAddress(ip);
		}

		public static bool IpAddressIsInRange(IPAddress checkIp, string cidrIp)
		{
			//confirm input
			if (string.IsNullOrEmpty(cidrIp))
				throw new ArgumentException("Input string must not be null", cidrIp);
			//parse the ip in cidrIP
			IPAddress ipRange = ParseIPv4Addresses(cidrIp)[0];

			//split cidr into its two constituent two parts using "/" as delimiter
			//holds IP range value and bit mask
			var cidrSections = cidrIp.Split('/');
			if (cidrSections.Length != 2)
				throw new FormatException("cidrMask was not in the correct format:\n" +
										  "Expected: a.b.c.d/n\n" +
										  "Actual: " + cidrIp);

			//attempt to parse netmask bit count from cidr
			if (int.TryParse(cidrSections[1], out int cidrBitMaskLength) == false)
				throw new FormatException("Unable to parse netmask bit count from " + cidrIp);

			//confirm that bit mask is within bounds [0,32]
			if (0 > cidrBitMaskLength || cidrBitMaskLength > 32)
				throw new ArgumentOutOfRangeException(
					$"Netmask bit count value of {cidrBitMaskLength} is invalid, must be in range 0-32");


			//parse ip addresses into 32 bit values
			int checkIpValue = BitConverter.ToInt32(checkIp.GetAddressBytes(), 0);
			// GetAddressBytes gives bytes in network order and ToInt32 reads them in host order.
			// The mask is therefore converted with HostToNetworkOrder so that each of its bytes
			// lines up with the matching address byte on any endianness.
			int rangeIpValue = BitConverter.ToInt32(ipRange.GetAddressBytes(), 0);

			//convert cidr bit mask in to 32 bit ipv4 subnet mask value in network order
			int cidrSubnetMask = IPAddress.HostToNetworkOrder((int)(-1L << 32 - cidrBitMaskLength));

			//perform bitmask and comparison, return true if ip is in range of CIDR IP
			return (checkIpValue & cidrSubnetMask) == (rangeIpValue & cidrSubnetMask);
		}

		public static bool cidrIsInRange(string cidrIp1, string cidrIp)
		{
			//confirm input
			if (string.IsNullOrEmpty(cidrIp))
				throw new ArgumentException("Input string must not be null", cidrIp);

			var cidrSections = cidrIp.Split('/');
			var cidrSections1 = cidrIp1.Split('/');

			// Equal prefixes fall through to the address test.
			if (Convert.ToInt32(cidrSections[1]) > Convert.ToInt32(cidrSections1[1]))
				return false;

			//parse the ip in cidrIP
			IPAddress ipRange = ParseIPv4Addresses(cidrIp)[0];

			IPAddress checkIp = ParseIPv4Addresses(cidrSections1[0])[0];

			//split cidr into its two constituent two parts using "/" as delimiter
			//holds IP range value and bit mask
			if (cidrSections.Length != 2)
				throw new FormatException("cidrMask was not in the correct format:\n" +
										  "Expected: a.b.c.d/n\n" +
										  "Actual: " + cidrIp);

			//attempt to parse netmask bit count from cidr
			if (int.TryParse(cidrSections[1], out int cidrBitMaskLength) == false)
				throw new FormatException("Unable to parse netmask bit count from " + cidrIp);

			//confirm that bit mask is within bounds [0,32]
			if (0 > cidrBitMaskLength || cidrBitMaskLength > 32)
				throw new ArgumentOutOfRangeException(
					$"Netmask bit count value of {cidrBitMaskLength} is invalid, must be in range 0-32");

			if (cidrSections1.Length != 2)
				throw new FormatException("cidrMask was not in the correct format:\n" +
										  "Expected: a.b.c.d/n\n" +
										  "Actual: " + cidrIp1);

			//attempt to parse netmask bit count from cidr
			if (int.TryParse(cidrSections1[1], out int cidrBitMaskLength1) == false)
				throw new FormatException("Unable to parse netmask bit count from " + cidrIp1);

			//confirm that bit mask is within bounds [0,32]
			if (0 > cidrBitMaskLength1 || cidrBitMaskLength1 > 32)
				throw new ArgumentOutOfRangeException(
					$"Netmask bit count value of {cidrBitMaskLength1} is invalid, must be in range 0-32");

			//parse ip addresses into 32 bit values
			var checkIpValue = BitConverter.ToInt32(checkIp.GetAddressBytes(), 0);
			// Only cidrIp's prefix builds the mask below; cidrIp1's prefix is used only in the
			// early length check.
			var rangeIpValue = BitConverter.ToInt32(ipRange.GetAddressBytes(), 0);

			//convert cidr bit mask in to 32 bit ipv4 subnet mask value in network order
			var cidrSubnetMask = IPAddress.HostToNetworkOrder((int)(-1L << 32 - cidrBitMaskLength));


			//perform bitmask and comparison, return true if ip is in range of CIDR IP
			return (checkIpValue & cidrSubnetMask) == (rangeIpValue & cidrSubnetMask);
		}

		/// <summary>
		/// Merges the incoming text with the stored entries of toList, then saves under toList
		/// each surviving address and range that toList does not already hold.
		/// </summary>
		private static async Task ipFilter(string incData, string toList)
		{
			List<db.ipToRoute> ipToRouteList =
				await ipToRoute.api.getData.byList(toList, globalConst.apiKeyForDockerBot);

			List<string> subNets = new();
			List<string> dropSubnets = new();
			List<string> uniqueLeafIp = new();
			List<string> dropIPs = new();
			foreach (var item in incData.Split(", ").ToList())
			{
				if (item.Contains("/32"))
				{
					if (uniqueLeafIp.Contains(item) == false)
						uniqueLeafIp.Add(item.Replace("/32", ""));
				}
				else
				{
					if (item.Contains("/"))
					{
						if (subNets.Contains(item) == false)
							subNets.Add(item);
					}
					else
					{
						if (uniqueLeafIp.Contains(item) == false)
							uniqueLeafIp.Add(item);
					}
				}
			}

			// Stored entries are sorted by the same rule as the input text.
			foreach (var ip in ipToRouteList)
			{
				if (ip.value.Contains("/32"))
				{
					if (uniqueLeafIp.Contains(ip.value) == false)
						uniqueLeafIp.Add(ip.value.Replace("/32", ""));
				}
				else
				{
					if (ip.value.Contains("/"))
					{
						if (subNets.Contains(ip.value) == false)
							subNets.Add(ip.value);
					}
					else
					{
						if (uniqueLeafIp.Contains(ip.value) == false)
							uniqueLeafIp.Add(ip.value);
					}
				}
			}

			//comparation Subnet to Subnet
			foreach (var currentSub in subNets)
			{
				foreach (var checkSub in subNets)
				{
					if (currentSub != checkSub && cidrIsInRange(currentSub, checkSub))
						dropSubnets.Add(currentSub);
				}
			}

			//filter Subnets
			foreach (var dropSubnet in dropSubnets)
				subNets.Remove(dropSubnet);

			//comparation IP to Subnet
			foreach (var currentIp in uniqueLeafIp)
			{
				foreach (var checkSub in subNets)
					if (IpAddressIsInRange(currentIp, checkSub))
						dropIPs.Add(currentIp);
			}

			//filter IP
			foreach (var dropIP in dropIPs)
				uniqueLeafIp.Remove(dropIP);

			//add to base
			foreach (var ip in uniqueLeafIp)
			{
				// Looks up the address in toList. An Id of 0 is taken to mean no stored row, and
				// the returned object is then filled in and sent as a new entry.
				db.ipToRoute buf = await ipToRoute.api.getData.byValueAndList(ip, toList, globalConst.apiKeyForDockerBot);
				if (buf.Id == 0)
				{
					buf.list = toList;
					buf.value = ip;
					buf.dtAdded = DateTime.Now;
					await ipToRoute.api.putData.putNewAsync(buf, globalConst.apiKeyForDockerBot);
					// Blocks the thread for 100 ms after each insert.
					Thread.Sleep(100);
				}
			}

			foreach (var subNet in subNets)
			{
				// The list is fetched again for every range, so ranges written in earlier passes
				// of this loop are seen.
				if ((await ipToRoute.api.getData.byList(toList, globalConst.apiKeyForDockerBot))
							.Any(a => a.value == subNet) == false)
				{
					await ipToRoute.api.putData.putNewAsync(new db.ipToRoute
					{
						list = toList,
						value = subNet,
						dtAdded = DateTime.Now
					}, globalConst.apiKeyForDockerBot);
					Thread.Sleep(100);
				}
			}
		}

		private static string mergeRanges(List<db.ipToRoute> incData)
		{
			var outs = "";
			List<string> subNets = new();
			List<string> dropSubnets = new();
			List<string> uniqueLeafIp = new();
			List<string> dropIPs = new();

			foreach (var ip in incData)
			{
				if (ip.value.Contains("/32"))
				{
					if (uniqueLeafIp.Contains(ip.value) == false)
						uniqueLeafIp.Add(ip.value.Replace("/32", ""));
				}
				else
				{
					if (ip.value.Contains("/"))
					{
						if (subNets.Contains(ip.value) == false)
							subNets.Add(ip.value);
					}
					else
					{
						if (uniqueLeafIp.Contains(ip.value) == false)
							uniqueLeafIp.Add(ip.value);
					}
				}
			}

			//comparation Subnet to Subnet
			foreach (var currentSub in subNets)
			{
				foreach (var checkSub in subNets)
				{
					// A range inside another distinct range is marked, possibly more than once;
					// Except below drops it along with any repeats.
					if (currentSub != checkSub && cidrIsInRange(currentSub, checkSub))
						dropSubnets.Add(currentSub);
				}
			}

			//filter Subnets
			subNets = subNets.Except(dropSubnets).ToList();

			foreach (var currentIp in uniqueLeafIp)
			{
				foreach (var checkSub in subNets)
					if (IpAddressIsInRange(currentIp, checkSub))
						dropIPs.Add(currentIp);
			}


			// Except removes the marked addresses and also collapses repeated values, since it
			// yields distinct elements.
			uniqueLeafIp = uniqueLeafIp.Except(dropIPs).ToList();

			foreach (var item in uniqueLeafIp)
				outs = outs + item + ", ";

			foreach (var item in subNets)
				outs = outs + item + ", ";

			// Cuts the ", " left after the last item, so "a, b, " becomes "a, b".
			outs = outs.Remove(outs.Length - 2);

			return outs;
		}
	}
}
