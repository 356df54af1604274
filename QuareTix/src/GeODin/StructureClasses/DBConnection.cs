/*
 * Turns a GeODin connection string into a DBConnection and rebuilds a provider-specific connection
 * string from its properties. The three parsers accept different input shapes. Parse takes an
 * optional "name:" prefix before ADOConnection= or FIREDACConnection=, Parse2 takes "Connection=",
 * and Parse3 collects key=value pairs from anywhere in the text. Each parser builds a dictionary
 * of upper-cased keys and maps the driver key to one of four Provider names. It then removes that
 * key and fills properties from the remaining keys, splitting an Oracle DATABASE value further.
 * ConnectionString then reads Provider to choose its output format.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace QuareTix.GeODin.StructureClasses
{
	/// <summary>
	/// Every property carries JsonIgnore and XmlIgnore, so JSON and XML serializers write none of
	/// them, the password included.
	/// </summary>
	public class DBConnection
	{
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string Provider { get; set; }
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string Server { get; set; }
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public int? Port { get; set; }
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string UserID { get; set; }
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string Password { get; set; }
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string Database { get; set; }
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string Schema { get; set; }
		/// <summary>
		/// Only the Oracle "host[:port]/SID" form of DATABASE sets this to true, and only the
		/// Oracle format emits it, as "Direct=True" or "Direct=False".
		/// </summary>
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public bool Direct { get; set; }
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public bool IntegratedSecurity { get; set; }
		/// <summary>
		/// For Oracle a non-empty DataSource is emitted as "Data Source=" and Server is then left
		/// out. Every other provider always emits DataSource.
		/// </summary>
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string DataSource { get; set; }
		/// <summary>
		/// Starts empty rather than null so that ConnectionString leaves out ";SID=" unless a SID
		/// was parsed.
		/// </summary>
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string SID { get; set; } = string.Empty;
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string ConnectMode { get; set; } = string.Empty;
		[JsonIgnore()]
		[XmlIgnoreAttribute()]
		public string ConnectionString
		{
			get
			{
				// Provider is compared case-sensitively with the exact names the parsers assign.
				// Null or any other value, PostgreSQL included, falls through to the last format.
				if (Provider == "Oracle")
				{
					// For example, Provider "Oracle", DataSource "ROCK", Port 1521, SID "GIS" and
					// Direct true give "Provider=Oracle;Data
					// Source=ROCK;Port=1521;User=…;Password=…;Direct=True;SID=GIS;Unicode=true".
					// The user key here is "User", not "User ID".
					return string.Format(CultureInfo.InvariantCulture, "Provider={0}{1};Port={2};User={3};Password={4};Direct={5}{6}{7};Unicode=true",
						Provider,
						string.IsNullOrEmpty(this.DataSource) ? ";Server=" + Server : ";Data Source=" + DataSource,
						Port,
						UserID,
						Password,
						Direct,
						string.IsNullOrEmpty(this.SID) ? null : ";SID=" + SID,
						string.IsNullOrEmpty(this.ConnectMode) ? "" : ";Connect Mode=" + ConnectMode
					);
				}
				else if (Provider == "MS Access")
				{
					return string.Format(CultureInfo.InvariantCulture, "Provider={0};Data Source={1};User ID={2};Password={3}", Provider, DataSource, UserID, Password);
				}
				else if (Provider == "SQL Server")
				{
					// With integrated security the SQL Server string carries no user or password,
					// even when they were parsed.
					if (IntegratedSecurity)
					{
						return string.Format(CultureInfo.InvariantCulture, "Provider={0};Data Source={1};Database={2};Integrated Security=sspi", Provider, DataSource, Database);
					}
					else
					{
						return string.Format(CultureInfo.InvariantCulture, "Provider={0};Data Source={1};User ID={2};Password={3};Database={4}", Provider, DataSource, UserID, Password, Database);
					}
				}
				else
				{
					return string.Format(CultureInfo.InvariantCulture,
						"Provider={0};Data Source={1};Port={2};User ID={3};Password={4};Database={5}",
						Provider, DataSource, Port, UserID, Password, Database);
				}
			}
		}
		/// <summary>
		/// Einstiegspunkt für das Einlesen und Erstellen von DB-Verbindungen. Hierfür wird der GeODin-Connection-String entsprechend analysiert und an
		/// die von QuareTix verwendbaren Eigenschaften angepaßt.
		/// </summary>
		/// <param name="GeODinConnectionString"></param>
		/// <returns>DBConnection</returns>
		public static DBConnection Parse(string GeODinConnectionString)
		{
			var conn = new DBConnection();
			try
			{
				// The name group allows letters, digits, '-', '_' and whitespace before the colon.
				// The connection type is matched case-insensitively, which is why it is later
				// compared with OrdinalIgnoreCase.
				Regex re = new Regex(@"^(?<name>[a-zA-Z0-9\-_\s]+):(?<connectionType>ADOConnection|FIREDACConnection)=(?<keyValue>.+)", RegexOptions.IgnoreCase);
				var firstMatch = re.Match(GeODinConnectionString).Groups;
				var connectionType = firstMatch["connectionType"].Value;
				// A failed match yields groups with empty values, so an empty type means either no
				// "name:" prefix or an unrecognised input. The unprefixed pattern is tried next.
				if (string.IsNullOrEmpty(connectionType))
				{
					Regex re2 = new Regex(@"^(?<connectionType>ADOConnection|FIREDACConnection)=(?<keyValue>.+)", RegexOptions.IgnoreCase);
					firstMatch = re2.Match(GeODinConnectionString).Groups;
					connectionType = firstMatch["connectionType"].Value;
				}

				var connStrings = new Dictionary<string, string>();
				// A trailing ';' is dropped; an empty or unmatched input yields one empty item, which
				// has no '=' and throws IndexOutOfRangeException below.
				var splitted = firstMatch["keyValue"].Value.TrimEnd(';').Split(';');

				// Keys are upper-cased but not trimmed, so " Server" with a leading space matches
				// no case below. Values keep their original case.
				foreach (var item in splitted)
				{
					// Everything after the first '=' is kept as value, so a value may contain '=';
					// a repeated key throws ArgumentException.
					connStrings.Add(item.Split('=')[0].ToUpperInvariant(), item.Split(new[] { '=' }, 2)[1]);
				}

				// For an ADO connection, PROVIDER must be present or the lookup throws
				// KeyNotFoundException.
				if (string.Equals(connectionType, "ADOCONNECTION", StringComparison.OrdinalIgnoreCase))
				{
					// Both OLE DB provider names map to "MS Access" and the driver name itself is
					// not kept. Any other provider throws.
					switch (connStrings["PROVIDER"].ToUpperInvariant())
					{
						case "MICROSOFT.ACE.OLEDB.12.0":
							conn.Provider = "MS Access";
							break;
						case "MICROSOFT.JET.OLEDB.4.0":
							conn.Provider = "MS Access";
							break;
						default:
							throw new NotImplementedException("Dieser Datenbanktreiber wurde nicht für ADO-Verbindungen implementiert.");
					}
					connStrings.Remove("PROVIDER");
					// Only DATA SOURCE is read from an ADO string; user, password and all other
					// keys are ignored.
					foreach (var item in connStrings.Keys)
					{
						switch (item)
						{
							case "DATA SOURCE":
								{
									conn.DataSource = connStrings[item];
									break;
								}
						}
					}
				}
				else if (string.Equals(connectionType, "FIREDACCONNECTION", StringComparison.OrdinalIgnoreCase))
				{
					// For example,
					// "FIREDACConnection=DriverID=PG;Server=db;Port=5432;Database=geo" gives
					// PostgreSQL with DataSource "db", Port 5432 and Database "geo". A missing
					// DRIVERID throws KeyNotFoundException.
					switch (connStrings["DRIVERID"].ToUpperInvariant())
					{
						case "ORA":
							conn.Provider = "Oracle";
							break;
						case "PG":
							conn.Provider = "PostgreSQL";
							break;
						case "MSACC":
							conn.Provider = "MS Access";
							break;
						case "MSSQL":
							conn.Provider = "SQL Server";
							break;
						default:
							throw new NotImplementedException("Dieser Datenbanktreiber wurde nicht implementiert.");
					}
					// DRIVERID is removed so that the loop below sees only the remaining settings.
					connStrings.Remove("DRIVERID");
					foreach (var item in connStrings.Keys)
					{
						switch (item)
						{
							case "DATABASE":
								if (string.Equals(conn.Provider, "Oracle", StringComparison.OrdinalIgnoreCase))
								{
									//Hier ist auch der User und das Kennwort enthalten:
									//Also USER/KENNWORT@Server:Port/SID/ConnectMode
									//Beispiel sysdba@Oracle-10g:192.168.0.132:1521/orcl as sysdba
									//oder:
									//Trennung mit / für :
									//USER/PASSWORT@Server/SID/ConnectMode
									//Beispiel: SDE/sde@ROCK/GIS/sysdba

									if (connStrings[item].Contains("/"))
									{
										// "SDE/sde@ROCK/GIS/sysdba" splits on '/' into SDE,
										// sde@ROCK, GIS and sysdba. The second part holds '@', so
										// UserID is "SDE", Password "sde" and Server "ROCK", and
										// the later segments are not used in this branch.
										if (connStrings[item].Split('/')[1].Contains("@"))
										{
											conn.UserID = connStrings[item].Split('/')[0];
											conn.Password = connStrings[item].Split('/')[1].Split('@')[0];
											// "sys/pw@host as sysdba" gives Server "host" and
											// ConnectMode "sysdba". If nothing follows " as ", the
											// second index throws IndexOutOfRangeException.
											if (connStrings[item].Split('/')[1].Split('@')[1].Contains(" as ")) //Soll die Connection als sysdba oder sysoper o. ä. geöffnet werden?
											{
												conn.Server = connStrings[item].Split('/')[1].Split('@')[1].Split(new string[] { " as " }, StringSplitOptions.RemoveEmptyEntries)[0];
												conn.ConnectMode = connStrings[item].Split('/')[1].Split('@')[1].Split(new string[] { " as " }, StringSplitOptions.RemoveEmptyEntries)[1];
											}
											else
											{
												conn.Server = connStrings[item].Split('/')[1].Split('@')[1];
											}
										}
										else
										{
											// "ROCK:1521/GIS" gives DataSource "ROCK", Port 1521
											// and SID "GIS". Only the first two ':' parts are
											// read, and a non-numeric port throws FormatException.
											if (connStrings[item].Split('/')[0].Contains(":"))
											{
												conn.DataSource = connStrings[item].Split('/')[0].Split(':')[0];
												conn.Port = int.Parse(connStrings[item].Split('/')[0].Split(':')[1], CultureInfo.InvariantCulture);
											}
											else
											{
												conn.DataSource = connStrings[item].Split('/')[0]; //ROCK
											}
											conn.SID = connStrings[item].Split('/')[1]; //GIS
											conn.Direct = true;
										}
									}
									else
									{
										// A value without '/' that starts with '(' is stored whole
										// as DataSource, so ConnectionString emits it as "Data
										// Source=". Any other value becomes Server.
										if (connStrings[item].StartsWith("(", StringComparison.InvariantCulture))
										{
											//Easy-Connect-String
											conn.DataSource = connStrings[item];
										}
										else
										{
											conn.Server = connStrings[item];
										}
									}
								}
								else if (string.Equals(conn.Provider, "MS Access", StringComparison.OrdinalIgnoreCase))
								{
									conn.DataSource = connStrings[item];
								}
								else
								{
									conn.Database = connStrings[item];
								}
								break;
							case "USER_NAME":
								// A user taken from an Oracle DATABASE value wins in either key
								// order, because DATABASE assigns unconditionally while USER_NAME
								// only fills an empty UserID.
								conn.UserID = string.IsNullOrEmpty(conn.UserID) ? connStrings[item] : conn.UserID;
								break;
							case "PASSWORD":
								// Same precedence as USER_NAME: a password from the Oracle
								// DATABASE value is never replaced.
								conn.Password = string.IsNullOrEmpty(conn.Password) ? connStrings[item] : conn.Password;
								break;
							case "SERVER":
								// DataSource starts empty, so this keeps only a data source that an
								// earlier DATABASE value (Oracle host:port/SID) has set.
								conn.DataSource = string.IsNullOrEmpty(conn.DataSource) ? connStrings[item] : conn.DataSource;
								break;
							case "PORT":
								// A port from the Oracle host:port form wins in either order,
								// because DATABASE sets Port unconditionally and this only fills a
								// null one.
								conn.Port = conn.Port ?? int.Parse(connStrings[item], CultureInfo.InvariantCulture);
								break;
							case "OSAUTHENT":
								// The mere presence of the key sets this, whatever its value.
								conn.IntegratedSecurity = true;
								break;
							default:
								break;
						}
					}
				}
			}
			catch
			{
				// Rethrows unchanged, so callers receive the original KeyNotFoundException,
				// IndexOutOfRangeException, FormatException, ArgumentException or
				// NotImplementedException.
				throw;
			}
			return conn;
		}

		/// <summary>
		/// Handles input of the form "Connection=DriverID=…;…" and then applies the same driver
		/// mapping and key handling as the FireDAC branch of Parse. Because the pattern is
		/// anchored, a name prefix or a FIREDACConnection= prefix does not match. That leaves
		/// keyValue empty, and the split then throws IndexOutOfRangeException.
		/// </summary>
		public static DBConnection Parse2(string GeODinConnectionString)
		{
			var conn = new DBConnection();
			try
			{
				Regex re = new Regex(@"^(Connection)=(?<keyValue>.+)", RegexOptions.IgnoreCase);
				var firstMatch = re.Match(GeODinConnectionString).Groups;
				var connStrings = new Dictionary<string, string>();
				var splitted = firstMatch["keyValue"].Value.TrimEnd(';').Split(';');

				foreach (var item in splitted)
				{
					// Same splitting rule as Parse: the value is everything after the first '=',
					// and a duplicate key throws ArgumentException.
					connStrings.Add(item.Split('=')[0].ToUpperInvariant(), item.Split(new[] { '=' }, 2)[1]);
				}
				// There is no ADO branch here; DRIVERID must be present or the lookup throws
				// KeyNotFoundException.
				var provider = connStrings["DRIVERID"].ToUpperInvariant();
				switch (provider)
				{
					case "ORA":
						conn.Provider = "Oracle";
						break;
					case "PG":
						conn.Provider = "PostgreSQL";
						break;
					case "MSACC":
						conn.Provider = "MS Access";
						break;
					case "MSSQL":
						conn.Provider = "SQL Server";
						break;
					default:
						throw new NotImplementedException("Dieser Datenbanktreiber wurde nicht implementiert.");
				}
				connStrings.Remove("DRIVERID");
				foreach (var item in connStrings.Keys)
				{
					switch (item)
					{
						case "DATABASE":
							if (string.Equals(conn.Provider, "Oracle", StringComparison.OrdinalIgnoreCase))
							{
								//Hier ist auch der User und das Kennwort enthalten:
								//Also USER/KENNWORT@Server:Port/SID/ConnectMode
								//Beispiel sysdba@Oracle-10g:192.168.0.132:1521/orcl as sysdba
								//oder:
								//Trennung mit / für :
								//USER/PASSWORT@Server/SID/ConnectMode
								//Beispiel: SDE/sde@ROCK/GIS/sysdba

								if (connStrings[item].Contains("/"))
								{
									if (connStrings[item].Split('/')[1].Contains("@"))
									{
										conn.UserID = connStrings[item].Split('/')[0];
										conn.Password = connStrings[item].Split('/')[1].Split('@')[0];
										if (connStrings[item].Split('/')[1].Split('@')[1].Contains(" as ")) //Soll die Connection als sysdba oder sysoper o. ä. geöffnet werden?
										{
											conn.Server = connStrings[item].Split('/')[1].Split('@')[1].Split(new string[] { " as " }, StringSplitOptions.RemoveEmptyEntries)[0];
											conn.ConnectMode = connStrings[item].Split('/')[1].Split('@')[1].Split(new string[] { " as " }, StringSplitOptions.RemoveEmptyEntries)[1];
										}
										else
										{
											conn.Server = connStrings[item].Split('/')[1].Split('@')[1];
										}
									}
									else
									{
										if (connStrings[item].Split('/')[0].Contains(":"))
										{
											conn.DataSource = connStrings[item].Split('/')[0].Split(':')[0];
											conn.Port = int.Parse(connStrings[item].Split('/')[0].Split(':')[1], CultureInfo.InvariantCulture);
										}
										else
										{
											conn.DataSource = connStrings[item].Split('/')[0]; //ROCK
										}
										conn.SID = connStrings[item].Split('/')[1]; //GIS
										conn.Direct = true;
									}
								}
								else
								{
									if (connStrings[item].StartsWith("(", StringComparison.InvariantCulture))
									{
										//Easy-Connect-String
										conn.DataSource = connStrings[item];
									}
									else
									{
										conn.Server = connStrings[item];
									}
								}
							}
							else if (string.Equals(conn.Provider, "MS Access", StringComparison.OrdinalIgnoreCase))
							{
								conn.DataSource = connStrings[item];
							}
							else
							{
								conn.Database = connStrings[item];
							}
							break;
						case "USER_NAME":
							conn.UserID = string.IsNullOrEmpty(conn.UserID) ? connStrings[item] : conn.UserID;
							break;
						case "PASSWORD":
							conn.Password = string.IsNullOrEmpty(conn.Password) ? connStrings[item] : conn.Password;
							break;
						case "SERVER":
							// DataSource stays empty unless an earlier Oracle DATABASE value set
							// it, so a data source from DATABASE takes precedence.
							conn.DataSource = string.IsNullOrEmpty(conn.DataSource) ? connStrings[item] : conn.DataSource;
							break;
						case "PORT":
							conn.Port = conn.Port ?? int.Parse(connStrings[item], CultureInfo.InvariantCulture);
							break;
						case "OSAUTHENT":
							conn.IntegratedSecurity = true;
							break;
						default:
							break;
					}
				}
			}
			catch
			{
				// Rethrows unchanged so the original exception type and stack reach the caller.
				throw;
			}
			return conn;
		}

		/// <summary>
		/// Unlike Parse and Parse2, this parser needs no fixed prefix and no fixed separator
		/// layout; it pulls key=value pairs out of the text with a regular expression. SERVER and
		/// PORT overwrite unconditionally here, and a SQL Server DATABASE supplies a default port.
		/// </summary>
		public static DBConnection Parse3(string GeODinConnectionString)
		{
			var conn = new DBConnection();

			// A null input returns an empty DBConnection with a null Provider, which
			// ConnectionString formats with its last branch.
			if (GeODinConnectionString is null)
			{
				return conn;
			}

			try
			{
				// Keys must be word characters, so USER_NAME matches but a key with a space such
				// as "DATA SOURCE" does not. Values stop at the first ';' and may contain '='. A
				// pair with an empty value, such as "Key=;", is not matched and is skipped.
				Regex regex = new Regex(@"(?<key>\w+)=(?<value>[^;]+)", RegexOptions.IgnoreCase);

				Dictionary<string, string> connStrings = new Dictionary<string, string>();

				foreach (Match match in regex.Matches(GeODinConnectionString))
				{
					// A repeated key, in any letter case, throws ArgumentException.
					connStrings.Add(match.Groups["key"].Value.ToUpperInvariant(), match.Groups["value"].Value);
				}

				// Without a DRIVERID pair this throws KeyNotFoundException.
				var provider = connStrings["DRIVERID"].ToUpperInvariant();
				switch (provider)
				{
					case "ORA":
						conn.Provider = "Oracle";
						break;
					case "PG":
						conn.Provider = "PostgreSQL";
						break;
					case "MSACC":
						conn.Provider = "MS Access";
						break;
					case "MSSQL":
						conn.Provider = "SQL Server";
						break;
					default:
						throw new NotImplementedException("Dieser Datenbanktreiber wurde nicht implementiert.");
				}
				connStrings.Remove("DRIVERID");
				foreach (var item in connStrings.Keys)
				{
					switch (item)
					{
						case "DATABASE":
							if (string.Equals(conn.Provider, "Oracle", StringComparison.OrdinalIgnoreCase))
							{
								//Hier ist auch der User und das Kennwort enthalten:
								//Also USER/KENNWORT@Server:Port/SID/ConnectMode
								//Beispiel sysdba@Oracle-10g:192.168.0.132:1521/orcl as sysdba
								//oder:
								//Trennung mit / für :
								//USER/PASSWORT@Server/SID/ConnectMode
								//Beispiel: SDE/sde@ROCK/GIS/sysdba

								if (connStrings[item].Contains("/"))
								{
									if (connStrings[item].Split('/')[1].Contains("@"))
									{
										conn.UserID = connStrings[item].Split('/')[0];
										conn.Password = connStrings[item].Split('/')[1].Split('@')[0];
										if (connStrings[item].Split('/')[1].Split('@')[1].Contains(" as ")) //Soll die Connection als sysdba oder sysoper o. ä. geöffnet werden?
										{
											conn.Server = connStrings[item].Split('/')[1].Split('@')[1].Split(new string[] { " as " }, StringSplitOptions.RemoveEmptyEntries)[0];
											conn.ConnectMode = connStrings[item].Split('/')[1].Split('@')[1].Split(new string[] { " as " }, StringSplitOptions.RemoveEmptyEntries)[1];
										}
										else
										{
											conn.Server = connStrings[item].Split('/')[1].Split('@')[1];
										}
									}
									else
									{
										if (connStrings[item].Split('/')[0].Contains(":"))
										{
											conn.DataSource = connStrings[item].Split('/')[0].Split(':')[0];
											conn.Port = int.Parse(connStrings[item].Split('/')[0].Split(':')[1], CultureInfo.InvariantCulture);
										}
										else
										{
											conn.DataSource = connStrings[item].Split('/')[0]; //ROCK
										}
										conn.SID = connStrings[item].Split('/')[1]; //GIS
										conn.Direct = true;
									}
								}
								else
								{
									if (connStrings[item].StartsWith("(", StringComparison.InvariantCulture))
									{
										//Easy-Connect-String
										conn.DataSource = connStrings[item];
									}
									else
									{
										conn.Server = connStrings[item];
									}
								}
							}
							else if (string.Equals(conn.Provider, "MS Access", StringComparison.OrdinalIgnoreCase))
							{
								conn.DataSource = connStrings[item];
							}
							else if (string.Equals(conn.Provider, "SQL Server", StringComparison.OrdinalIgnoreCase))
							{
								conn.Database = connStrings[item];
								// "DriverID=MSSQL;Server=sql01;Database=geo;OSAuthent=Yes" gives
								// Database "geo", DataSource "sql01", Port 1433 and
								// IntegratedSecurity true. ConnectionString then gives
								// "Provider=SQL Server;Data Source=sql01;Database=geo;Integrated
								// Security=sspi", because neither SQL Server format emits Port.
								conn.Port = conn.Port ?? 1433;
							}
							else
							{
								conn.Database = connStrings[item];
							}
							break;
						case "USER_NAME":
							conn.UserID = string.IsNullOrEmpty(conn.UserID) ? connStrings[item] : conn.UserID;
							break;
						case "PASSWORD":
							conn.Password = string.IsNullOrEmpty(conn.Password) ? connStrings[item] : conn.Password;
							break;
						case "SERVER":
							// Overwrites unconditionally, so if an Oracle DATABASE value also sets
							// DataSource, whichever key the dictionary enumerates later decides
							// the result.
							conn.DataSource = connStrings[item];
							break;
						case "PORT":
							// An explicit PORT wins over the 1433 default in either order: set
							// first, it makes the ?? keep its value; set later, it overwrites. A
							// non-numeric value throws FormatException.
							conn.Port = int.Parse(connStrings[item], CultureInfo.InvariantCulture);
							break;
						case "OSAUTHENT":
							conn.IntegratedSecurity = true;
							break;
						default:
							break;
					}
				}
			}
			catch
			{
				// Rethrows unchanged, so parsing failures surface with their original exception
				// types.
				throw;
			}
			return conn;
		}
	}
}
