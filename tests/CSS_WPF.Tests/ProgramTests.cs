/*
 * Tests that the serial-entry adaptor rejects empty and malformed input, each with its own
 * message, and that Command<T> raises CanExecuteChanged only when the predicate's answer changes.
 */
using Common;
using Knowledge;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void NoSerialIsAccepted()
    {
        var adaptor = new AddSerialAdaptor();

        adaptor.CommandValidateSerial.Execute("");
        Assert.False(adaptor.IsSerialValid);
        Assert.Equal("请输入序列号", adaptor.Message);

        adaptor.CommandValidateSerial.Execute("ABCD-1234-EFGH");
        Assert.False(adaptor.IsSerialValid);
        Assert.Equal("序列号无效，请检查后重新输入", adaptor.Message);
    }

    [Fact]
    public void ACommandAnnouncesOnlyAChangedAnswer()
    {
        bool enabled = true;
        int changes = 0;
        string executed = null;
        var command = new Command<string>(text => executed = text, () => enabled);
        command.CanExecuteChanged += (sender, e) => changes++;

        command.CanExecute(null);
        command.CanExecute(null);
        enabled = false;
        Assert.False(command.CanExecute(null));
        command.Execute("参数");

        // Two announcements: one for the first check and one for the switch to false; the repeated
        // true answer adds none.
        Assert.Equal(2, changes);
        Assert.Equal("参数", executed);
    }
}
