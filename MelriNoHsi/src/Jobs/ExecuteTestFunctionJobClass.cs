/*
 * Runs a device test function, chosen by number or name, and turns its typed reply into display
 * text. Each constructor looks up a function descriptor from the device's test bench manager. Its
 * parameter type decides how WriteParameterBuffer parses and encodes the parameter text, and its
 * return type decides how ReadFunctionResultFromBuffer checks and decodes the reply. Both Execute
 * methods follow the same order: write the parameter, transfer, clear the result to empty, then
 * read the result. The broadcast variant puts the function number in the buffer ahead of the
 * parameter, while the HCSI variant passes it to Transfer. Parameter parse failures throw, while
 * reply problems become error text in FunctionResult.
 */
namespace MelriNo.Hsi.Jobs
{
    using MelriNo.Hsi.Connection;
    using MelriNo.Hsi.Device;
    using MelriNo.Hsi.Device.TestBench;
    using MelriNo.Io;

    /// <summary>
    /// <c>JobClass</c> for executing test functions (ETF).
    /// </summary>
    public class ExecuteTestFunctionJobClass : JobClass
    {
        /// <summary>
        /// Function to execute.
        /// </summary>
        private FunctionClass function;

        /// <summary>
        /// Parameter text of specified function.
        /// </summary>
        private string functionParameter;

        /// <summary>
        /// Return text for specified function.
        /// </summary>
        private string functionResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteTestFunctionJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="number">The function's number.</param>
        /// <param name="parameter">Function's parameter text.</param>
        public ExecuteTestFunctionJobClass(DeviceClass device, int number, string parameter)
            : base(device)
        {
            // The descriptor is looked up once, here. Its Number, ParamType, ReturnType and
            // ReturnDecimals drive all later encoding and decoding. The parameter text is only
            // stored now and is parsed when the job executes.
            this.function = device.TestBenchManager.GetFunctionByNumber(number);
            this.functionParameter = parameter;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteTestFunctionJobClass"/> class.
        /// </summary>
        /// <param name="device">The <c>DeviceClass</c> corresponding with this job.</param>
        /// <param name="functionName">The function's name.</param>
        /// <param name="parameter">Function's parameter text.</param>
        public ExecuteTestFunctionJobClass(DeviceClass device, string functionName, string parameter)
            : base(device)
        {
            // Same as the number-based constructor, except the descriptor is looked up by its
            // name.
            this.function = device.TestBenchManager.GetFunction(functionName);
            this.functionParameter = parameter;
        }

        /// <summary>
        /// Gets the function's number.
        /// </summary>
        public int FunctionNumber
        {
            get
            {
                // Comes from the looked-up descriptor, so the name-based constructor also reports
                // the function's number.
                return this.function.Number;
            }
        }

        /// <summary>
        /// Gets the function's parameter text.
        /// </summary>
        public string FunctionParameter
        {
            get
            {
                return this.functionParameter;
            }
        }

        /// <summary>
        /// Gets the function's return text.
        /// </summary>
        public string FunctionResult
        {
            get
            {
                return this.functionResult;
            }
        }

        /// <summary>
        /// Performs communication using embedded broadcast protocol.
        /// </summary>
        /// <param name="connection">The <c>BpConnectionClass</c>.</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.EtfRunningTestfunction;

            // On the broadcast connection the request body is the function number byte followed
            // directly by the encoded parameter, so these two writes must stay in this order.
            connection.Prepare(this.device, MessageNumberEnum.TestFunction);
            connection.Writer.WriteByte(this.function.Number);
            this.WriteParameterBuffer(connection.Writer);
            connection.Transfer(0);

            // Cleared before decoding because the single-byte string path appends with += and a
            // zero byte leaves the value untouched. Without this, text from an earlier run would
            // remain or be extended.
            this.functionResult = string.Empty;
            this.ReadFunctionResultFromBuffer(connection.Reader);

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedTestfunction;
        }

        /// <summary>
        /// Performs communication using embedded HCSI protocol (point to point).
        /// </summary>
        /// <param name="connection">The <c>HcsiPConnectionClass</c>.</param>
        public override void ExecuteEmbeddedHcsiP(HcsiPConnectionClass connection)
        {
            this.progressValue = 0.0f;
            this.progressText = Texts.EtfRunningTestfunction;

            // On the HCSI point-to-point connection the buffer carries only the parameter. The
            // function number travels as the Transfer argument instead.
            this.WriteParameterBuffer(connection.Writer);
            connection.Transfer(HcsiPTransferMessageEnum.IoFunction, (byte)this.function.Number);

            this.functionResult = string.Empty;
            this.ReadFunctionResultFromBuffer(connection.Reader);

            this.progressValue = 1.0f;
            this.progressText = Texts.FinishedTestfunction;
        }

        /// <summary>
        /// Reads responsed data and sets <c>FunctionResult</c> accordingly.
        /// </summary>
        /// <param name="reader">The <c>BufferReaderClass</c> to read from.</param>
        public void ReadFunctionResultFromBuffer(BufferReaderClass reader)
        {
            // An empty reply is reported as text rather than thrown, so callers must inspect
            // FunctionResult to notice the failure.
            if (reader.UnreadBytes == 0)
            {
                this.functionResult = Texts.EtfUnknownError;
                return;
            }

            // Numeric replies must be exactly as long as the return type's Size(). If Size() gives
            // 4 for Int32, for example, a 3- or 5-byte reply yields FunctionResultSizeError and
            // nothing is decoded.
            if (this.function.ReturnType.IsNumber())
            {
                if (reader.UnreadBytes != this.function.ReturnType.Size())
                {
                    this.functionResult = Texts.FunctionResultSizeError;
                    return;
                }
            }
            else if (this.function.ReturnType == ValueTypeEnum.Bool || this.function.ReturnType == ValueTypeEnum.Bool8)
            {
                // Both boolean kinds require exactly one byte. String and Void replies skip any
                // length check.
                if (reader.UnreadBytes != 1)
                {
                    this.functionResult = Texts.FunctionResultSizeError;
                    return;
                }
            }

            switch (this.function.ReturnType)
            {
                case ValueTypeEnum.SByte:
                    this.functionResult = reader.ReadSByte().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.UInt16:
                    this.functionResult = reader.ReadUInt16().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.UInt32:
                    this.functionResult = reader.ReadUInt32().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.UInt64:
                    this.functionResult = reader.ReadUInt64().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.Byte:
                    this.functionResult = reader.ReadByte().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.Int16:
                    this.functionResult = reader.ReadInt16().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.Int32:
                    this.functionResult = reader.ReadInt32().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.Int64:
                    this.functionResult = reader.ReadInt64().ToDouble(this.function.ReturnDecimals).Format();
                    break;

                case ValueTypeEnum.Single:
                    this.functionResult = reader.ReadSingle().Format();
                    break;

                case ValueTypeEnum.Double:
                    this.functionResult = reader.ReadDouble().Format();
                    break;

                case ValueTypeEnum.String:
                    // A one-byte string reply is treated as either a single character or a status
                    // code, rather than as a fixed-length string.
                    if (reader.UnreadBytes == 1)
                    {
                        byte value = reader.ReadByte();
                        // Bytes below 32 are not printable characters. A nonzero one is shown as
                        // its number, and a zero byte leaves the result as the empty string set by
                        // the caller.
                        if (value < 32)
                        {
                            if (value > 0)
                            {
                                this.functionResult = value.Format();
                            }
                        }
                        else
                        {
                            // A printable byte is appended as one character. This relies on the
                            // result being reset to empty just before the call.
                            this.functionResult += ((char)value).ToString();
                        }
                    }
                    else
                    {
                        // Replies longer than one byte are read in the same fixed-length string
                        // form that is used when writing a String parameter.
                        this.functionResult = reader.ReadString(StringStreamingEnum.FixedLength);
                    }

                    break;

                case ValueTypeEnum.Bool:
                case ValueTypeEnum.Bool8:
                    this.functionResult = reader.ReadBoolean().ToString();
                    break;

                // Void and unlisted return types decode nothing, so FunctionResult stays as the
                // caller left it, which is empty in both Execute methods.
                case ValueTypeEnum.Void:
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the function's argument to a <c>BufferWriterClass</c>.
        /// </summary>
        /// <param name="writer">The <c>BufferWriterClass</c> to write to.</param>
        public void WriteParameterBuffer(BufferWriterClass writer)
        {
            // A null or empty parameter is accepted only when the function takes no parameter.
            // This also rejects an empty String parameter. The check runs before anything is
            // written to the writer.
            if (string.IsNullOrEmpty(this.functionParameter) && !(this.function.ParamType == ValueTypeEnum.Void))
            {
                throw new System.ArgumentException("FunctionParameter required", "functionParameter");
            }

            switch (this.function.ParamType)
            {
                case ValueTypeEnum.SByte:
                    sbyte sbyteParam0;
                    // Each case parses fully before writing, so a failed parse throws and leaves
                    // none of that parameter in the writer. The failed ResultClass is placed into
                    // ParseErrorMask through its string form.
                    ResultClass result = this.functionParameter.TryParseSByte(out sbyteParam0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteSByte(sbyteParam0);
                    break;

                case ValueTypeEnum.UInt16:
                    ushort uint16Param0;
                    result = this.functionParameter.TryParseUInt16(out uint16Param0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteUInt16(uint16Param0);
                    break;

                case ValueTypeEnum.UInt32:
                    uint uint32Param0;
                    result = this.functionParameter.TryParseUInt32(out uint32Param0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteUInt32(uint32Param0);
                    break;

                case ValueTypeEnum.UInt64:
                    ulong uint64Param0;
                    result = this.functionParameter.TryParseUInt64(out uint64Param0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteUInt64(uint64Param0);
                    break;

                case ValueTypeEnum.Byte:
                    byte byteParam0;
                    result = this.functionParameter.TryParseByte(out byteParam0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteByte(byteParam0);
                    break;

                case ValueTypeEnum.Int16:
                    short int16Param0;
                    result = this.functionParameter.TryParseInt16(out int16Param0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteInt16(int16Param0);
                    break;

                case ValueTypeEnum.Int32:
                    int int32Param0;
                    result = this.functionParameter.TryParseInt32(out int32Param0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteInt32(int32Param0);
                    break;

                case ValueTypeEnum.Int64:
                    long int64Param0;
                    result = this.functionParameter.TryParseInt64(out int64Param0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteInt64(int64Param0);
                    break;

                case ValueTypeEnum.Single:
                    float singleParam0;
                    // In this case the parse outcome is tested inline, and the mask text itself is
                    // used as the exception message.
                    if (!this.functionParameter.TryParseSingle(out singleParam0))
                    {
                        throw new System.FormatException(Texts.ParseErrorMask);
                    }

                    writer.WriteSingle(singleParam0);
                    break;

                case ValueTypeEnum.Double:
                    double doubleParam0;
                    result = this.functionParameter.TryParseDouble(out doubleParam0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteDouble(doubleParam0);
                    break;

                case ValueTypeEnum.String:
                    // A String parameter is not parsed. It is written as given, in fixed-length
                    // form, matching how multi-byte String replies are read.
                    writer.WriteString(this.functionParameter, StringStreamingEnum.FixedLength);
                    break;

                case ValueTypeEnum.Bool:
                case ValueTypeEnum.Bool8:
                    bool boolParam0;
                    // Bool and Bool8 share one parse and write the same single boolean value.
                    result = this.functionParameter.TryParseBoolean(out boolParam0);
                    if (!result)
                    {
                        throw new System.FormatException(string.Format(Texts.ParseErrorMask, result));
                    }

                    writer.WriteBoolean(boolParam0);
                    break;

                // A Void parameter writes nothing. A broadcast request then holds only the
                // function number, and an HCSI request holds an empty buffer.
                case ValueTypeEnum.Void:
                default:
                    break;
            }
        }
    }
}
