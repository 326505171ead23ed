/*
 * Tests drive TigerObject through the in-memory host. The constructor registers a configuration
 * data server and a localizer with a kernel, builds a communication-structure root with one REF611
 * IED beneath it, and creates the object under test. The project-open and resync tests hang PCG
 * nodes under that root and check which of their CRWOngoing and ConPackRevision properties change.
 * The document tests write empty files into a Documents folder two levels above the assembly and
 * compare the verbs from GetDocumentVerbs, in order, as "Name=Path" strings. xUnit builds a new
 * instance for each test and calls Dispose after it, so every test starts with no documents.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IEDUM;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.Stub;
using Xunit;

public class TigerObjectTests : IDisposable
{
    private readonly PCMKernel kernel = new PCMKernel();
    private readonly ConfigurationDataServer cds = new ConfigurationDataServer();
    private readonly Localizer localizer = new Localizer();
    private readonly PCMObjectType ref611 = new PCMObjectType(@"REF611");
    private readonly NavigatorStructureObject root;
    private readonly NavigatorStructureObject ied;
    private readonly TigerObject tiger;

    // Two folders above the object type's assembly, as GetDocumentVerbs computes it.
    private readonly string documents = Path.Combine(
        Directory.GetParent(Path.GetDirectoryName(typeof(TigerObject).Assembly.Location)).Parent.FullName, @"Documents");

    public TigerObjectTests()
    {
        kernel.ServiceTools[@"ConfigurationDataServer"] = cds;
        // Registered under the name that ConPackUtilities looks up. Its CurrentCulture stays null
        // unless a test sets it, so GetLanguage and GetStandard fall back to "EN" and "IEC",
        // making EN/IEC the default folder.
        kernel.ToolDescriptors[@"Localizer"] = localizer;
        root = new NavigatorStructureObject(kernel, @"Root", null, null);
        // The resync handler searches from this root for PCG nodes.
        kernel.StructureRoots[PCMConstants.STRUCTURE_COMMUNICATION] = root;
        // The IED's type is "IED", not PCG, so GetChildNsos never returns it. The tests pass this
        // node to GetDocumentVerbs.
        ied = new NavigatorStructureObject(kernel, @"IED", ref611, root);
        tiger = new TigerObject(kernel);
    }

    /// <summary>
    /// Deletes the whole Documents tree. Doc recreates folders as each test needs them.
    /// </summary>
    public void Dispose()
    {
        if (Directory.Exists(documents))
            Directory.Delete(documents, true);
    }

    /// <summary>
    /// CRWOngoing starts as true, so reading false afterwards shows that a handler reset it. A null
    /// revision leaves ConPackRevision undefined, which lets a test check that the property is not
    /// created.
    /// </summary>
    private NavigatorStructureObject Pcg(IPCMObjectType objectType, NavigatorStructureObject parent, string revision)
    {
        NavigatorStructureObject pcg = new NavigatorStructureObject(kernel, PCMConstants.TYPE_PCG, objectType, parent);
        pcg.SetPropertyValue(@"CRWOngoing", true);
        if (revision != null)
            pcg.SetPropertyValue(@"ConPackRevision", revision);
        return pcg;
    }

    /// <summary>
    /// Writes an empty file and returns its full path, which is exactly the string the expected
    /// verbs are compared against.
    /// </summary>
    private string Doc(string folder, string file)
    {
        string dir = Path.Combine(documents, folder);
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, file), "");
        return Path.Combine(dir, file);
    }

    /// <summary>
    /// Flattening to "Name=Path" lets Assert.Equal compare the whole ordered result in one step.
    /// </summary>
    private string[] Verbs()
    {
        return tiger.GetDocumentVerbs(ied).Select(v => v.Name + @"=" + v.Path).ToArray();
    }

    [Fact]
    public void ProjectOpenStampsThisTypesPcgsOnlyAfterPost()
    {
        // The PCG sits under a Subnetwork node, not directly under root, so it checks that the
        // search reaches deeper descendants.
        NavigatorStructureObject nested = Pcg(ref611, new NavigatorStructureObject(kernel, @"Subnetwork", null, root), @"1.0");
        NavigatorStructureObject withoutRevision = Pcg(ref611, root, null);
        NavigatorStructureObject other = Pcg(new PCMObjectType(@"REF615"), root, @"1.0");

        // The pre phase followed by a resync must change nothing, so neither the stamping nor the
        // resync handling is active yet.
        tiger.ProjectOpen(@"server", @"project", @"guid", HookPhase.pre);
        cds.ResyncControls();
        Assert.Equal(true, nested.GetPropertyValue(@"CRWOngoing"));
        Assert.Equal(@"1.0", nested.GetPropertyValue(@"ConPackRevision"));

        // After the post phase, REF611 PCGs get CRWOngoing false, and a PCG that already had a
        // ConPackRevision gets "2.0". The one without a revision gets none, and the REF615 PCG
        // keeps both of its values.
        tiger.ProjectOpen(@"server", @"project", @"guid", HookPhase.post);
        Assert.Equal(false, nested.GetPropertyValue(@"CRWOngoing"));
        Assert.Equal(@"2.0", nested.GetPropertyValue(@"ConPackRevision"));
        Assert.Equal(false, withoutRevision.GetPropertyValue(@"CRWOngoing"));
        Assert.False(withoutRevision.HasProperty(@"ConPackRevision"));
        Assert.Equal(true, other.GetPropertyValue(@"CRWOngoing"));
        Assert.Equal(@"1.0", other.GetPropertyValue(@"ConPackRevision"));
    }

    [Fact]
    public void ResyncAfterOpenClearsCrwOngoingOfThisTypesPcgs()
    {
        NavigatorStructureObject pcg = Pcg(ref611, root, @"1.0");
        NavigatorStructureObject other = Pcg(new PCMObjectType(@"REF615"), root, @"1.0");
        tiger.ProjectOpen(@"server", @"project", @"guid", HookPhase.post);

        // CRWOngoing is set back to true after the open, so only the resync raised next can clear
        // it. The REF615 PCG staying true shows that the handler filters on the object type name.
        pcg.SetPropertyValue(@"CRWOngoing", true);
        cds.ResyncControls();

        Assert.Equal(false, pcg.GetPropertyValue(@"CRWOngoing"));
        Assert.Equal(true, other.GetPropertyValue(@"CRWOngoing"));
    }

    [Fact]
    public void EachManualPresentGivesItsVerb()
    {
        // With no culture set, every manual is looked up in EN/IEC. The order of this array is the
        // order GetDocumentVerbs must return.
        string[] expected =
        {
            @"Installation Manual=" + Doc(@"EN/IEC", @"RE_611_inst_757452_ENa.pdf"),
            @"Application Manual=" + Doc(@"EN/IEC", @"REF611_appl_757456_ENa.pdf"),
            @"Modbus Point List Manual=" + Doc(@"EN/IEC", @"REF611_modbuspoint_757463_ENa.pdf"),
            @"Modbus Communication Protocol Manual=" + Doc(@"EN/IEC", @"RE_611_modbusprot_757461_ENa.pdf"),
            @"Technical Manual=" + Doc(@"EN/IEC", @"RE_611_tech_757454_ENa.pdf"),
            @"Operation Manual=" + Doc(@"EN/IEC", @"RE_611_oper_757453_ENa.pdf"),
            @"IEC 61850 Engineering Guide=" + Doc(@"EN/IEC", @"RE_611_iec61850eng_757465_ENa.pdf")
        };

        Assert.Equal(expected, Verbs());
    }

    [Theory]
    [InlineData(@"DE/ANSI")]
    [InlineData(@"DE/IEC")]
    [InlineData(@"EN/IEC")]
    public void DocumentsComeFromTheCulturesFolderElseItsIecFolderElseEnglishIec(string folder)
    {
        // "de-DE" gives the language "DE" and ANSI gives the standard "ANSI". The installation
        // manual is found in DE/ANSI, DE/IEC or EN/IEC, while the application manual exists only
        // in EN/IEC, so the fallback applies to each file separately.
        localizer.CurrentCulture = new IEDConfigurationCultureInfo(@"de-DE", Terminology.ANSI);
        string manual = Doc(folder, @"RE_611_inst_757452_ENa.pdf");
        string englishOnly = Doc(@"EN/IEC", @"REF611_appl_757456_ENa.pdf");
        string helper = Doc(@"EN/IEC", @"AutoReclosingHelp.exe");

        Assert.Equal(new[] { @"Installation Manual=" + manual, @"Application Manual=" + englishOnly, @"Auto-Reclosing Helper=" + helper }, Verbs());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AutoReclosingHelperOpensTheTechnicalManualAtItsHeader(bool withTechnicalManual)
    {
        string helper = Doc(@"EN/IEC", @"AutoReclosingHelp.exe");
        // Without the technical manual, the helper's path must stay bare, with no argument.
        string technical = withTechnicalManual ? Doc(@"EN/IEC", @"RE_611_tech_757454_ENa.pdf") : null;

        // The helper is the last verb, after every manual.
        PCMDocumentVerb verb = tiger.GetDocumentVerbs(ied).Last();

        Assert.Equal(@"Auto-Reclosing Helper", verb.Name);
        // Expected form: helper path, "?", the technical manual's path in quotes, then " 154".
        Assert.Equal(withTechnicalManual ? helper + "?\"" + technical + "\" 154" : helper, verb.Path);
    }

    [Theory]
    [InlineData(null, "?\"{0}default\"")]
    [InlineData(@"ABCDEFGHIJKLMNOP", "?\"{0}IN\"")]
    [InlineData(@"ABCDEFGHIJKLMN", "")]
    public void LabelPrintingGetsTheOrderCodesVariant(string orderCode, string variant)
    {
        string labelPrint = Doc(@"EN/IEC", @"LabelPrint.exe");
        if (orderCode != null)
            ied.SetPropertyValue(@"OrderCode", orderCode);

        // Only LabelPrint.exe exists, so exactly one verb may come back.
        PCMDocumentVerb verb = Assert.Single(tiger.GetDocumentVerbs(ied));

        Assert.Equal(@"Label Printing", verb.Name);
        // {0} becomes LabelPrint.exe's folder with a trailing separator, so the expected argument
        // is that folder, in quotes, joined to the variant. An order code of 14 characters gets no
        // argument at all.
        Assert.Equal(labelPrint + string.Format(variant, Path.GetDirectoryName(labelPrint) + Path.DirectorySeparatorChar), verb.Path);
    }

    [Fact]
    public void IedumBrokerIsTheConnectivityPackagesOwn()
    {
        // The broker must be the package's own IEDUMTypeDataBroker type.
        Assert.IsType<IEDUMTypeDataBroker>(tiger.GetIEDUMTypeDataBroker());
    }
}
