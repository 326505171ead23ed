// Does PCM600's part: builds a small project in the host's stand-in, creates the REF611 object type
// with the kernel and calls it as the host would.
// Arguments (all optional): the IED's order code, the configuration culture name, IEC or ANSI.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.Stub;

class Program
{
    static void Main(string[] args)
    {
        PCMKernel kernel = new PCMKernel();
        ConfigurationDataServer cds = new ConfigurationDataServer();
        Localizer localizer = new Localizer();
        // The keys must match the names looked up later: ConPackUtilities asks the kernel for the
        // "Localizer" tool, and without it GetLanguage and GetStandard fall back to EN and IEC.
        kernel.ServiceTools[@"ConfigurationDataServer"] = cds;
        kernel.ToolDescriptors[@"Localizer"] = localizer;
        // With two or more arguments, args[1] names the culture and args[2], parsed ignoring case
        // (so "ansi" gives ANSI), picks the terminology, which defaults to IEC; a name that is not
        // a Terminology value makes Enum.Parse throw.
        if (args.Length > 1)
            localizer.CurrentCulture = new IEDConfigurationCultureInfo(args[1],
                args.Length > 2 ? (Terminology)Enum.Parse(typeof(Terminology), args[2], true) : Terminology.IEC);

        PCMObjectType ref611 = new PCMObjectType(@"REF611");
        NavigatorStructureObject root = new NavigatorStructureObject(kernel, @"Root", null, null);
        NavigatorStructureObject subnetwork = new NavigatorStructureObject(kernel, @"Subnetwork", null, root);
        // The resync handler in TigerObject starts its search at the communication structure's
        // root, so root has to be registered under that key.
        kernel.StructureRoots[PCMConstants.STRUCTURE_COMMUNICATION] = root;
        // Two PCGs are REF611 and one is REF615, which shows the handler's type-name filter at
        // work.
        List<NavigatorStructureObject> pcgs = new List<NavigatorStructureObject>
        {
            new NavigatorStructureObject(kernel, PCMConstants.TYPE_PCG, ref611, subnetwork),
            new NavigatorStructureObject(kernel, PCMConstants.TYPE_PCG, ref611, subnetwork),
            new NavigatorStructureObject(kernel, PCMConstants.TYPE_PCG, new PCMObjectType(@"REF615"), subnetwork)
        };
        // pcgs[1] gets no ConPackRevision, and Print shows it as (none).
        pcgs[0].SetPropertyValue(@"ConPackRevision", @"1.0");
        pcgs[2].SetPropertyValue(@"ConPackRevision", @"1.0");
        // The IED sits under the first REF611 PCG; args[0], when given, sets its order code.
        NavigatorStructureObject ied = new NavigatorStructureObject(kernel, @"IED", ref611, pcgs[0]);
        if (args.Length > 0)
            ied.SetPropertyValue(@"OrderCode", args[0]);

        TigerObject tiger = new TigerObject(kernel);
        string projectGuid = Guid.NewGuid().ToString();
        // CRWOngoing is first set true on every PCG, so any false that Print shows was changed by
        // ProjectOpen.
        SetCRWOngoing(pcgs);
        tiger.ProjectOpen(@"localhost", @"Example", projectGuid, HookPhase.pre);
        tiger.ProjectOpen(@"localhost", @"Example", projectGuid, HookPhase.post);
        Print(@"After ProjectOpen (pre, post):", pcgs);

        // Set true again so the next printout reflects only the resync.
        SetCRWOngoing(pcgs);
        cds.ResyncControls();
        Print(@"After the configuration data server's resync:", pcgs);

        Console.WriteLine(@"Document verbs of the IED:");
        foreach (PCMDocumentVerb verb in tiger.GetDocumentVerbs(ied))
            Console.WriteLine(@"  {0}: {1}", verb.Name, verb.Path);

        Console.WriteLine(@"IEDUM type data broker: {0}", tiger.GetIEDUMTypeDataBroker().GetType().FullName);
    }

    static void SetCRWOngoing(List<NavigatorStructureObject> pcgs)
    {
        foreach (NavigatorStructureObject pcg in pcgs)
            pcg.SetPropertyValue(@"CRWOngoing", true);
    }

    static void Print(string title, List<NavigatorStructureObject> pcgs)
    {
        Console.WriteLine(title);
        foreach (NavigatorStructureObject pcg in pcgs)
            Console.WriteLine(@"  PCG of {0}: CRWOngoing={1} ConPackRevision={2}", pcg.PCMObjectType.Name,
                pcg.GetPropertyValue(@"CRWOngoing"), pcg.HasProperty(@"ConPackRevision") ? pcg.GetPropertyValue(@"ConPackRevision") : @"(none)");
    }
}
