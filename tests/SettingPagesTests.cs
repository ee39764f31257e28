/*
 * Drives the settings and feedback pages through scripted launches of the phone host and checks
 * the text each touch printed. xUnit builds a new instance for each test, so the constructor's
 * Install call gives every test wiped app storage. Launches inside one test still share what the
 * app saved, and the restart checks depend on that. The feedback test also writes into the web
 * service's state directory, which Install does not clear.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalmeRel.Tests
{
    public class SettingPagesTests
    {
        public SettingPagesTests()
        {
            PhoneRun.Install();
        }

        [Fact]
        public void SettingsChangeOnDoneOnlyAndAreKeptAcrossARestart()
        {
            // Pages are indexed by touch count: pages[4] follows the -8 turn, pages[5] the +3
            // turn, pages[8] the +33 turn and pages[16] the portal tap. Only the two bar 0 touches
            // keep their changes. The bar 1 after Split2 and the back after the last time change
            // leave UpdateSplit2 at 18 and UpdateBegin at 23.
            var output = PhoneRun.Launch(
                "back", "menu 1",
                "tap UpdateTimeLink", "turn PrimarySelector -8", "turn SecondarySelector 3", "bar 0",
                "tap UpdateSplit1Link", "turn PrimarySelector 33", "bar 0",
                "tap UpdateSplit2Link", "turn PrimarySelector 1", "bar 1",
                "tap UpdateTimeLink", "turn PrimarySelector 1", "back",
                "tap PortalButton");
            var pages = PhoneRun.Pages(output);

            // The hours wrap from 23 to 0, the half hours from 24 to 0.5.
            Assert.Contains("PrimarySelector: Hour: 22 < Hour: 23 > Hour: 0", pages[4]);
            Assert.Contains("SecondarySelector: Hour: 0 < Hour: 1 > Hour: 2", pages[5]);
            Assert.Contains("PrimarySelector: Hours: 24 < Hours: 0.5 > Hours: 1.0", pages[8]);
            Assert.Contains("WebBrowserTask: http://portal.example", pages[16]);

            // The same settings text is checked twice. The first copy is this run's last page,
            // since the portal tap prints no new page header. The second comes from a fresh launch
            // that reopens the page from saved state.
            foreach (var settings in new[] { PhoneRun.LastPage(output), PhoneRun.Launch("back", "menu 1") })
            {
                Assert.Contains("UpdateBegin: 23\nUpdateEnd: 1\nUpdateTimeLink: (更新时段)\nUpdateSplit1: 0.5\n", settings);
                Assert.Contains("UpdateSplit2: 18", settings);
            }
        }

        [Fact]
        public void FeedbackIsCheckedSentAnsweredAndItsDraftKept()
        {
            // Touches 3, 5 and 7 press send: with the box empty, with 141 characters (one over the
            // limit) and with valid text. The last typed text is left unsent when back closes the
            // app.
            var output = PhoneRun.Launch(
                "back", "menu 2", "bar 0",
                "type textBox " + new string('长', 141), "bar 0",
                "type textBox 希望增加空气质量指数", "bar 0",
                "type textBox 还想看", "back");
            var pages = PhoneRun.Pages(output);

            Assert.Contains("Pivot: item 1 of 2\ntextBlock: 请输入你的建议或意见\ntextBox: []\nFeedbacks:\nbar: 0 发送", pages[2]);
            Assert.Contains("MessageBox: 请输入你要反馈的建议或意见。", pages[3]);
            Assert.Contains("MessageBox: 您输入的内容超过140个字符了。", pages[5]);
            // The rejected text adds nothing, so the list header is followed straight by the bar.
            Assert.Contains("Feedbacks:\nbar", pages[5]);
            // After a send the box is emptied and the item shows with a blank reply.
            Assert.Contains("textBox: []\nFeedbacks:\n  [0] Content: 希望增加空气质量指数, Reply: \n", pages[7]);

            // The operator answers it in the web-services stand-in.
            var state = Environment.GetEnvironmentVariable("WEB_SERVICES_STATE");
            // Last picks the newest matching question, since the service state outlives Install
            // and earlier runs may have sent the same text.
            var question = JArray.Parse(File.ReadAllText(Path.Combine(state, "questions.json"))).Last(q => (string)q["quest"] == "希望增加空气质量指数");
            // An answer is one line: question number, a tab, then the reply text.
            File.AppendAllText(Path.Combine(state, "answers.txt"), question["questno"] + "\t谢谢，下个版本加上。\n");

            // A new launch shows both the kept draft and the fetched reply.
            var later = PhoneRun.LastPage(PhoneRun.Launch("back", "menu 2", "wait"));
            Assert.Contains("textBox: [还想看]\nFeedbacks:\n  [0] Content: 希望增加空气质量指数, Reply: 谢谢，下个版本加上。", later);
        }
    }
}
