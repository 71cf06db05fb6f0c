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
		DomainRecognizer.entryList = new List<DomainRecognizer.Entry>();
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
		if (string.IsNullOrEmpty(url))
		{
			return Domain.NotRecognized;
		}
		string source = url.ToLower();
		foreach (DomainRecognizer.Entry current in DomainRecognizer.entryList)
		{
			if (!string.IsNullOrEmpty(current.url) && source.Contains(current.url.ToLower()))
			{
				return current.domain;
			}
		}
		return Domain.NotRecognized;
	}

	public static Domain RecognizeTitle(string title)
	{
		if (string.IsNullOrEmpty(title))
		{
			return Domain.NotRecognized;
		}
		string source = title.ToLower();
		foreach (DomainRecognizer.Entry current in DomainRecognizer.entryList)
		{
			if (!string.IsNullOrEmpty(current.title) && source.Contains(current.title.ToLower()))
			{
				return current.domain;
			}
		}
		return Domain.NotRecognized;
	}

	public static bool IsProtected(Domain domain)
	{
		DomainRecognizer.Entry entry = DomainRecognizer.FindEntryByDomain(domain);
		if (entry == null)
		{
			return false;
		}
		return entry.isProtected;
	}

	public static bool IsUnprotected(Domain domain)
	{
		DomainRecognizer.Entry entry = DomainRecognizer.FindEntryByDomain(domain);
		if (entry == null)
		{
			return false;
		}
		return !entry.isProtected;
	}

	protected static DomainRecognizer.Entry FindEntryByDomain(Domain domain)
	{
		foreach (DomainRecognizer.Entry current in DomainRecognizer.entryList)
		{
			if (domain == current.domain)
			{
				return current;
			}
		}
		return null;
	}
}
