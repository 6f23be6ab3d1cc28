using Xunit;

namespace Eai.Products.Welvirix.Tests
{
	public class DirectoryNetworkHelperTests
	{
		[Fact]
		public void AnalyseFileName_TellsALocalPathFromAShareOfAnotherHost()
		{
			bool local;
			string localPath, unc;
			Assert.True(DirectoryNetworkHelper.AnalyseFileName("/tmp/donnees", out local, out localPath, out unc));
			Assert.True(local);
			Assert.Equal("/tmp/donnees", localPath);
			Assert.Null(unc);

			Assert.True(DirectoryNetworkHelper.AnalyseFileName(@"\\serveur-distant\partage\donnees", out local, out localPath, out unc));
			Assert.False(local);
			Assert.Null(localPath);
			Assert.Equal(@"\\serveur-distant\partage\donnees", unc);
		}

		[Fact]
		public void AnalyseFileName_RefusesARelativePath()
		{
			bool local;
			string localPath, unc;
			Assert.False(DirectoryNetworkHelper.AnalyseFileName("donnees", out local, out localPath, out unc));
			Assert.False(local);
		}
	}
}
