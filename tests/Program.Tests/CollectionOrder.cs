using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCollectionOrderer("Program.Tests.CollectionOrder", "Program.Tests")]

namespace Program.Tests
{
	/// <summary>
	/// The collections in xunit's own order, the 028 clients' last: what they register (application
	/// roles, platform configs, brand files) stays with the process (the collections run one after another).
	/// The 010 online jobs' first: after the client and server tests before them, Mono's http client at
	/// times waited on an answer already in its socket until its 100 s timeout.
	/// </summary>
	public class CollectionOrder : ITestCollectionOrderer
	{
		private readonly DefaultTestCollectionOrderer m_Default;

		public CollectionOrder(IMessageSink ASink)
		{
			m_Default = new DefaultTestCollectionOrderer();
		}

		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> ATestCollections)
		{
			return m_Default.OrderTestCollections(ATestCollections).OrderBy(c => c.DisplayName.Contains("Part010") ? -1 : c.DisplayName.Contains("Part028") ? 1 : 0).ToList();
		}
	}
}
