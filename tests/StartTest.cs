using managers;
using Xunit;

namespace tests
{
    public class StartTest
    {
        [Fact]
        public void NewPlayerStartsWithSaveAndMainScreen()
        {
            var data = Harness.Start();
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(data, "data")));
            var shown = Harness.Run("show");
            Assert.Contains("money/txt: 1,000", shown);
        }
    }
}
