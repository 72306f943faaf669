namespace EvdaRel.Model.Wia
{
    /// <summary>
    /// The definition of wia device
    /// </summary>
    public interface IWiaDevice
    {
        /// <summary>
        /// Gets the wia id of this device. It is unique definition of device
        /// </summary>
        string DeviceId { get; }

        /// <summary>
        /// Gets the model of this device. It is group of this type device.
        /// </summary>
        string Model { get; }

        /// <summary>
        /// Gets the name of this device shows in program.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the connect type of this device.
        /// </summary>
        WiaConnectionType Connection { get; }
    }
}
