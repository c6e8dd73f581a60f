/*
 * Stores the workflow configuration as indented JSON in a file named by a relative path, which
 * resolves against the process's current working directory. Each get rereads and deserializes the
 * file, so callers receive a new object, and their changes are only saved when it is assigned
 * back. Each set overwrites the whole file.
 */
using System.Collections.Generic;
using System.IO;
using MfpService.DTO;
using MfpService.DTO.Workflows;
using MfpService.Services.Contracts;
using Newtonsoft.Json;

namespace MfpService.Services
{
    public class ConfigurationService : IConfigurationService
    {
        private static readonly string ConfigFile = "workflows.json";

        public Configuration Configuration
        {
            get
            {
                if (File.Exists(ConfigFile))
                {
                    return JsonConvert.DeserializeObject<Configuration>(File.ReadAllText(ConfigFile));
                }

                // When the file is absent, this returns empty scenario lists for both workflows
                // instead of null, and it does not create the file.
                return new Configuration
                {
                    CheckWorkflow = new CheckWorkflow
                    {
                        Scenarios1 = new List<DTO.Workflows.Check.Scenario1>(),
                        Scenarios2 = new List<DTO.Workflows.Check.Scenario2>()
                    },
                    HqWorkflow = new HqWorkflow
                    {
                        Scenarios1 = new List<DTO.Workflows.Hq.Scenario1>(),
                        Scenarios2 = new List<DTO.Workflows.Hq.Scenario2>()
                    }
                };
            }
            set
            {
                var serializedConfiguration = JsonConvert.SerializeObject(value, Formatting.Indented);

                File.WriteAllText(ConfigFile, serializedConfiguration);
            }
        }
    }
}
