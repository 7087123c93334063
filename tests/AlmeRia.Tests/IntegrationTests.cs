/*
 * Tests of the JIRA and Xray clients against the HTTP server that the shared fixture starts on the
 * loopback address. xUnit builds the class anew for each test, so every test gets a fresh project
 * whose Xray address points at that server, and the JIRA address is kept in _jira. One test checks
 * the bracket-keyword extension on its own.
 */
using AlmeRia.App.Extensions;
using AlmeRia.App.Integrations.Jira;
using AlmeRia.App.Integrations.Jira.Xray;
using AlmeRia.Data.Infrastructure.Configuration;
using Xunit;

namespace AlmeRia.Tests;

/// <summary>
/// JiraService and XRayService against the stand-in's JIRA and Xray.
/// </summary>
public class IntegrationTests : IClassFixture<StandInFixture>
{
    private const string Email = "tester@almeria.local";
    private const string JiraToken = "jira-token-almeria";
    private readonly string _jira;

    public IntegrationTests(StandInFixture standIn)
    {
        // NewProject replaces AppSettingsInfo.AppSettings and ProjectSelected, so it must run
        // first, or the Xray address set next would be lost with the old settings.
        TestEnvironment.NewProject();
        AppSettingsInfo.AppSettings.XRayAPI = standIn.BaseUrl + "/xray/api/v2";
        _jira = standIn.BaseUrl + "/jira";
    }

    [Fact]
    public void JiraService_lists_the_cucumber_tests_as_import_items_and_refuses_wrong_credentials()
    {
        var service = new JiraService();
        // Wrong credentials give false rather than an exception, and the right token then
        // connects.
        Assert.False(service.ConnectJira(_jira, Email, "chave-errada"));
        Assert.True(service.ConnectJira(_jira, Email, JiraToken));

        // The listing methods take a client built here from the same address and credentials, not
        // the service's own connection.
        var jira = Atlassian.Jira.Jira.CreateRestClient(_jira, Email, JiraToken);
        // Assert.Single needs the server to hold exactly one project, whose name selects the
        // issues below.
        var project = Assert.Single(service.GetProjects(jira)).Name;
        Assert.Equal(new[] { "ALM-1 | Login com sucesso", "ALM-2 | Login com senha inválida", "ALM-3 | Cadastro de cliente" },
                     service.LoadJiraIssuesScenarios(jira, project, 0, 50));
        // With 2 as the third argument only the third of the three issues is left, which matches a
        // zero-based start offset.
        Assert.Equal(new[] { "ALM-3 | Cadastro de cliente" }, service.LoadJiraIssuesScenarios(jira, project, 2, 50));

        // The link to the access-key site reads an entry the settings leave unset.
        Assert.Equal("", AppSettingsInfo.GetInformationsAppSettingsFile("SiteAccessKeyJIRA"));
    }

    [Fact]
    public void A_keyword_is_the_text_between_brackets_and_none_when_the_closing_one_comes_first()
    {
        Assert.Equal("Dado", "\t\t[Dado] que o usuário".GetBetween("[", "]"));
        // The closing bracket comes before the opening one, so the result is an empty string.
        Assert.Equal("", "\t\tfim] e [início".GetBetween("[", "]"));
    }

    [Fact]
    public void XRayService_gets_a_token_and_the_feature_lines_and_marks_a_401_as_unauthorized()
    {
        var service = new XRayService();
        // A refused secret yields an empty string instead of throwing.
        Assert.Equal("", service.ConnectXRayToken("xray-client-almeria", "segredo-errado"));
        // The service reads the token from this settings object, as the expired-token case below
        // shows.
        var xray = AppSettingsInfo.ProjectSelected.Connections.Homolog.Integrations.JIRA.XRay;
        xray.Token = service.ConnectXRayToken("xray-client-almeria", "xray-secret-almeria");

        var feature = Assert.Single(service.GetScenariosByProject("ALM-2 "));
        Assert.Equal("#language: pt", feature.ContentDownloaded[0]);
        Assert.Contains("\t\tQuando ele informa a senha <senha>", feature.ContentDownloaded);

        xray.Token = "token-vencido";
        // Assert.Throws<Exception> needs the exact type Exception, and the 401 is reported through
        // the exception's Data entry rather than its message.
        var refused = Assert.Throws<Exception>(() => service.GetScenariosByProject("ALM-2"));
        Assert.Equal("Unauthorized", refused.Data["ScenarioContentDownload"]);
    }
}
