using System;
using System.Collections.Generic;

class DomainRecognizer
{
	static readonly List<DomainRecognizer.Entry> entryList;

	protected class Entry
	{
		public Domain domain;

		public string url;

		public string title;

		public bool isProtected;

		public Entry(Domain domain, string url, string title, bool isProtected)
		{
			this.domain = domain;
			this.url = url;
			this.title = title;
			this.isProtected = isProtected;
		}
	}

	static DomainRecognizer()
	{
		DomainRecognizer.entryList = new List<DomainRecognizer.Entry>(new List<DomainRecognizer.Entry>());
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.YouTube_com, "youtube.com", "YouTube", false));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.Maxdome_de, "maxdome.de", "maxdome", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.Netflix_com, "netflix.com", "Netflix", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.Lovefilm_de, "lovefilm.de", "LOVEFiLM", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.Hulu_com, "hulu.com", "Hulu", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.AmazonUnbox_com, "amazon.com", "Amazon.com", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.MoviesMsn_de, "msecnd.net", "NOT_RECOGNIZED_TITLE", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.RtlNow_de, "rtl-now.rtl.de", "RTL NOW", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.Sat1_de, "sat1.de", "NOT_RECOGNIZED_TITLE", true));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.ARDMediathek_de, "ardmediathek.de", "ARD Mediathek", false));
		DomainRecognizer.entryList.Add(new DomainRecognizer.Entry(Domain.ZDFMediathek_de, "zdf.de", "ZDF Mediathek", false));
	}

	public static Domain RecognizeUrl(string url)
	{
		string source = null;
		DomainRecognizer.Entry current = null;
		Domain result;
		if (string.IsNullOrEmpty(url))
		{
			result = Domain.NotRecognized;
			return result;
		}
		source = url.ToLower();
		List<DomainRecognizer.Entry>.Enumerator enumerator = DomainRecognizer.entryList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			current = enumerator.Current;
			string source2 = current.url;
			if (!string.IsNullOrEmpty(source2))
			{
				string text = source2.ToLower();
				if (source.Contains(text))
				{
					result = current.domain;
					return result;
				}
			}
		}
		result = Domain.NotRecognized;
		return result;
	}

	public static Domain RecognizeTitle(string title)
	{
		string source = null;
		DomainRecognizer.Entry current = null;
		Domain result;
		if (string.IsNullOrEmpty(title))
		{
			result = Domain.NotRecognized;
			return result;
		}
		source = title.ToLower();
		List<DomainRecognizer.Entry>.Enumerator enumerator = DomainRecognizer.entryList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			current = enumerator.Current;
			string source2 = current.title;
			if (!string.IsNullOrEmpty(source2))
			{
				string text = source2.ToLower();
				if (source.Contains(text))
				{
					result = current.domain;
					return result;
				}
			}
		}
		result = Domain.NotRecognized;
		return result;
	}

	public static bool IsProtected(Domain domain)
	{
		DomainRecognizer.Entry entry = null;
		entry = DomainRecognizer.FindEntryByDomain(domain);
		bool result;
		if (entry == null)
		{
			result = false;
		}
		else
		{
			result = entry.isProtected;
		}
		return result;
	}

	public static bool IsUnprotected(Domain domain)
	{
		DomainRecognizer.Entry entry = null;
		entry = DomainRecognizer.FindEntryByDomain(domain);
		bool result;
		if (entry == null)
		{
			result = false;
		}
		else
		{
			result = !entry.isProtected;
		}
		return result;
	}

	protected static DomainRecognizer.Entry FindEntryByDomain(Domain domain)
	{
		DomainRecognizer.Entry current = null;
		DomainRecognizer.Entry result;
		List<DomainRecognizer.Entry>.Enumerator enumerator = DomainRecognizer.entryList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			current = enumerator.Current;
			if (domain == current.domain)
			{
				result = current;
				return result;
			}
		}
		result = null;
		return result;
	}
}
