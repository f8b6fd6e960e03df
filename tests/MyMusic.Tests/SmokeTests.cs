using Xunit;
namespace MyMusic.Tests { public class SmokeTests { [Fact] public void Runs() { Assert.True(true); } } }
