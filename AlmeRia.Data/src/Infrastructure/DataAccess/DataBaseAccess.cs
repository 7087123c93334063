/*
 * Entity Framework context for Gherkin-style test data: executions, features, scenarios, steps,
 * variables, prints and trial usage. When no options were supplied, OnConfiguring picks the
 * database of the project selected in AppSettingsInfo, preferring SQL Server and falling back to
 * SQLite. The private helpers run SQL Server script files found in a DataBase folder.
 */
using Microsoft.EntityFrameworkCore;
using AlmeRia.Data.Infrastructure.Configuration;
using AlmeRia.Data.Models.License;
using AlmeRia.Domain.Entities;
namespace AlmeRia.Data.Infrastructure.DataAccess;

public class DataBaseAccess : DbContext, IDataBaseAccess
{
    /// <summary>
    /// Read only in OnConfiguring; when it is null, no provider is chosen there.
    /// </summary>
    private readonly IAlmeRiaConfiguration _configuration;

    public DataBaseAccess(DbContextOptions<DataBaseAccess> options, IAlmeRiaConfiguration configuration)
    : base(options)
    {
        _configuration = configuration;
    }

    public virtual DbSet<Execution> Execution {get; set;}
    public virtual DbSet<ExecutionStep> ExecutionStep {get; set;}
    public virtual DbSet<ExecutionVariable> ExecutionVariable { get; set; }
    public virtual DbSet<Feature> Feature {get; set;}
    public virtual DbSet<Folder> Folder {get; set;}
    public virtual DbSet<KeyWord> KeyWord {get; set;}
    public virtual DbSet<Print> Print {get; set;}
    public virtual DbSet<Scenario> Scenario {get; set;}
    public virtual DbSet<Step> Step {get; set;}
    public virtual DbSet<Variable> Variable {get; set;}
    public virtual DbSet<ExecutionStepDetails> ExecutionStepDetails {get; set;}
    public virtual DbSet<TrialUsage> TrialUsages { get; set; }

    #region /** CONFIGURATION DATABASES **/

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // Skipped when the caller already configured a provider through the options, so injected
        // options take precedence over the settings file.
        if (!optionsBuilder.IsConfigured)
        {
            if(_configuration != null)
            {
                // Matches on IndexProject, so AppSettingsInfo.ProjectSelected must be set before
                // the context is first used.
                var projectSelected = _configuration.AppSettings.Projects.Find(p => p.IndexProject == AppSettingsInfo.ProjectSelected.IndexProject);
                // A non-empty SQL Server database name wins even if SQLite is also filled in; when
                // both names are empty, no provider is set here.
                if(!string.IsNullOrEmpty(projectSelected.Connections.Homolog.SQLServer.DatabaseName)) {
                    // Migrations are looked up in the AlmeRia.Site assembly, not in this
                    // one.
                    optionsBuilder.UseSqlServer(projectSelected.Connections.Homolog.SQLServer.ConnectionString, b => { b.MigrationsAssembly("AlmeRia.Site"); });
                } else if(!string.IsNullOrEmpty(projectSelected.Connections.Homolog.SQLite.DatabaseName)) {
                    optionsBuilder.UseSqlite(projectSelected.Connections.Homolog.SQLite.ConnectionString);
                }
            }
        }
        base.OnConfiguring(optionsBuilder);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Execution>().HasKey(p => p.Id);
        modelBuilder.Entity<ExecutionStep>().HasKey(p => p.Id);
        modelBuilder.Entity<ExecutionVariable>().HasKey(p => p.Id);
        modelBuilder.Entity<Feature>().HasKey(p => p.Id);
        modelBuilder.Entity<Folder>().HasKey(p => p.Id);
        modelBuilder.Entity<KeyWord>().HasKey(p => p.Id);
        modelBuilder.Entity<Print>().HasKey(p => p.Id);
        modelBuilder.Entity<Scenario>().HasKey(p => p.Id);
        modelBuilder.Entity<Step>().HasKey(p => p.Id);
        modelBuilder.Entity<Variable>().HasKey(p => p.Id);
        modelBuilder.Entity<ExecutionStepDetails>().HasKey(p => p.Id);
        // TrialUsage is keyed by MachineId rather than an Id column, giving one row per machine.
        modelBuilder.Entity<TrialUsage>().HasKey(a => a.MachineId);

        base.OnModelCreating(modelBuilder);
    }

    private void CreateDatabaseConfigure(string connStr, string conn) 
    {
        var baseStrPath = Directory.GetCurrentDirectory() + "\\DataBase";

        var currentDirectory = new DirectoryInfo(baseStrPath);
        // Checks each file in the DataBase folder under the current directory. The upper-cased
        // path without its extension must contain conn, so with "SQLSERVER" a file such as
        // CreateSqlServer.sql is run.
        foreach (var file in currentDirectory.GetFiles())
        {
            var name = Path.ChangeExtension(baseStrPath + "\\" + file.Name, null).ToUpper();
            if (conn == "SQLSERVER" && name.Contains(conn))
            {
                SQLServerConfiguration(file, connStr);
            }
        }
    }

    private void SQLServerConfiguration(FileInfo file, string connStr)
    {
        // The whole file is sent as one command, so it must be valid as a single batch; GO
        // separators are client-side and would not be accepted.
        var script = File.ReadAllText(file.FullName);
        using var sqlConn = new Microsoft.Data.SqlClient.SqlConnection(connStr);
        sqlConn.Open();

        var command = new Microsoft.Data.SqlClient.SqlCommand(script, sqlConn);
        command.ExecuteNonQuery();
        sqlConn.Close();
    }
    #endregion

    /// <summary>
    /// Returns this same instance, not a new context.
    /// </summary>
    public DataBaseAccess Context(){
        return this;
    }
}
