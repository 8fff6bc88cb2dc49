using System;
using Albelia.PartPlatform.Common.Interfaces;
using Xunit;
using Xunit.Abstractions;

namespace Program.Tests
{
	[Collection("WinForms")]
	public class Part010Probe
	{
		private readonly ITestOutputHelper m_Out;
		public Part010Probe(ITestOutputHelper AOut) { m_Out = AOut; }

		[Fact]
		public void Http()
		{
			foreach (bool own in new[] { false })
			using (Part010Server s = new Part010Server(own))
			{
				foreach (string url in new[] { "tcp://127.0.0.1:" + s.Port, "http://127.0.0.1:" + s.HttpPort })
				{
					DateTime t = DateTime.Now;
					try
					{
						IPricePublishService p = (IPricePublishService)Activator.GetObject(typeof(IPricePublishService), url + "/Program/Albelia.PartPlatform.Services.CPricePublishController");
						for (int i = 0; i < 5; i++) { byte[] sys = null; m_Out.WriteLine(own + " " + url + " " + p.Nothing() + " " + (DateTime.Now - t)); }
					}
					catch (Exception e) { m_Out.WriteLine(own + " " + url + " " + e.GetType().Name + " " + e.Message + " " + (DateTime.Now - t)); }
				}
			}
		}
	}
}
