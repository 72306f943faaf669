/*
 * Plain field classes nesting a user's available processes and a message, each process listing its
 * input and output media types with display names.
 */
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    public class UserAvailableProcesses
    {
        public List<AvailableProcess> availableProcesses;
        public string message;
    }

    public class AvailableProcess
    {
        public string process;
        public List<AvailableMediaType> input;
        public List<AvailableMediaType> output;
    }

    public class AvailableMediaType
    {
        public string mediaType;
        public string displayName;
    }
}
