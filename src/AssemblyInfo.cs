using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

[assembly:AssemblyDelaySign(true)]
[assembly:AssemblyCopyright("Copyright (c) MathWorks 2014")]
[assembly:AssemblyDescription("Conversion of native C++ SLM License Summary Utility to C# to improve perfo" +
"rmance.")]
[assembly:AssemblyVersion("2014.8.8.0")]
[assembly:AssemblyFileVersion("2014.8.8.0")]
[assembly:AssemblyMetadata("InternalsVisibleTo", "SlmLicenseExtractorTests, PublicKey=" +
"00240000048000009400000006020000002400005253413100040000010001005f5bf72a2de2f0" +
"5c73358b1dc7bcde55f9d9ec3488c558c46e75a0b90c6f1f651f4db0a38c3a01d6cc7a666671f5f" +
"7e3a79771ddcaceeb03af9e2ec7646cf84a77c4acbc30e12cbd872284b8f065bfc000db61d47cd5" +
"8e57cf6e0c2d8b6d0c516176f4d9817bf2e2fdadbd3bc373193b0487d127e834dcfc5d159b6af43" +
"f29968c1cc80f0ace906a19cb934c533117efe8d253b9f1d9cc6648bf23289abb95eb07b28ced6e" +
"b04a7d3b69aab737d8c9f78ba374839d1395352e34221bb80107e40def3fe90e4039f6e9a596666" +
"604833fdec62de02e023c1d4f3002c40da7a05b2aa32e246b15b26b1e5b0bdbda8b3e94acada689" +
"ddb0")]
[assembly:CLSCompliant(true)]
[assembly:ComVisible(false)]
[assembly:NeutralResourcesLanguage("en")]
[assembly:AssemblyTitle("SlmLicSummaryUtil")]
[assembly:AssemblyTrademark("")]
[assembly:Guid("a0f755e6-48c6-4009-a103-b3e3a821f863")]
