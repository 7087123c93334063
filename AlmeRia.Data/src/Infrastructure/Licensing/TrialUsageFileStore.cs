/*
 * Stores one TrialUsage record per machine id as a file under the common application data folder,
 * inside a subfolder named after that id, holding JSON protected with DPAPI LocalMachine scope.
 * Only CreatedAt, ScenariosCreated and MaxScenarios go into the file through TrialUsageFileData;
 * the machine id is carried by the path and put back on load. Writes go through WriteFile, which
 * creates the folder, clears ReadOnly and Hidden so the file can be replaced, writes through to
 * disk and sets Hidden again. Read and write failures reach callers as InvalidOperationException.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using AlmeRia.Data.Models.License;

namespace AlmeRia.Data.Infrastructure.Licensing
{
    /// <summary>
    /// Keeps a second copy of trial usage in a hidden, DPAPI-encrypted file under
    /// ProgramData\AlmeRia\&lt;machineId&gt;.
    /// </summary>
    public class TrialUsageFileStore : ITrialUsageFileStore
    {
        /// <summary>
        /// Set once in the constructor to the common application data folder plus "AlmeRia"; every
        /// file path is built under it.
        /// </summary>
        private readonly string programDataPath;
        /// <summary>
        /// Same file name inside every machine-id folder.
        /// </summary>
        private const string ObfuscatedFileName = "9F3E7F4.dat";

        public TrialUsageFileStore()
        {
            programDataPath = Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                "AlmeRia");
        }

        public void SaveTrialUsage(TrialUsage usage)
        {
            // An empty MachineId is rejected because it would put the file directly under
            // programDataPath instead of in a per-machine folder.
            if (usage == null || string.IsNullOrEmpty(usage.MachineId))
                throw new ArgumentNullException(nameof(usage), "TrialUsage inválido ou MachineId não informado");

            // MachineId is left out of the payload since the folder name already encodes it.
            var dto = new TrialUsageFileData
            {
                CreatedAt = usage.CreatedAt,
                ScenariosCreated = usage.ScenariosCreated,
                MaxScenarios = usage.MaxScenarios
            };
            var json = JsonSerializer.Serialize(dto);
            var encrypted = ProtectedData.Protect(Encoding.UTF8.GetBytes(json), null, DataProtectionScope.LocalMachine);

            // For machine id "M1" this gives <CommonApplicationData>\AlmeRia\M1\9F3E7F4.dat.
            var filePath = Path.Combine(
                             programDataPath,
                             usage.MachineId,
                             ObfuscatedFileName);
            WriteFile(filePath, encrypted);
        }

        public TrialUsage? LoadTrialUsage(string machineId)
        {
            if (string.IsNullOrEmpty(machineId))
                throw new ArgumentException(nameof(machineId), "MachineId não informado");

            var filePath = Path.Combine(
                             programDataPath,
                             machineId,
                             ObfuscatedFileName);

            // No file means no record yet and returns null, unlike a file that exists but cannot
            // be read, which throws.
            if (!File.Exists(filePath))
                return null;

            try
            {
                byte[] encrypted = File.ReadAllBytes(filePath);
                byte[] decrypted = ProtectedData.Unprotect(encrypted, null, DataProtectionScope.LocalMachine);
                string json = Encoding.UTF8.GetString(decrypted);

                // The returned record takes its MachineId from the argument, not from the file
                // contents.
                var dto = JsonSerializer.Deserialize<TrialUsageFileData>(json)!;
                return new TrialUsage
                {
                    MachineId = machineId,
                    CreatedAt = dto.CreatedAt,
                    ScenariosCreated = dto.ScenariosCreated,
                    MaxScenarios = dto.MaxScenarios
                };
            }
            catch (CryptographicException ex)
            {
                // DPAPI fails here when the file was protected on another machine or its bytes
                // were altered.
                throw new InvalidOperationException("Falha na descriptografia do arquivo para a maquina " + machineId, ex);
            }
            catch (JsonException ex)
            {
                throw new InvalidOperationException("Erro ao deserializer os dados do arquivo", ex);
            }
            catch (IOException ioEx)
            {
                throw new InvalidOperationException("Erro de leitura do arquivo", ioEx);
            }
        }

        /// <summary>
        /// Replaces the whole file on each call; any failure, of any type, is rewrapped as
        /// InvalidOperationException carrying the path.
        /// </summary>
        private void WriteFile(string filePath, byte[] content)
        {
            try
            {
                // garante que a pasta exista
                string directory = Path.GetDirectoryName(filePath)!;
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                // se o arquivo já existir, remova atributos antes de recriar
                if (File.Exists(filePath))
                {
                    try
                    {
                        // Clearing Hidden matters because FileMode.Create on an existing hidden or
                        // read-only file throws UnauthorizedAccessException.
                        FileAttributes attrs = File.GetAttributes(filePath);
                        if ((attrs & FileAttributes.ReadOnly) != 0 || (attrs & FileAttributes.Hidden) != 0)
                        {
                            // limpa flags read-only e hidden
                            File.SetAttributes(filePath, attrs & ~(FileAttributes.ReadOnly | FileAttributes.Hidden));
                        }
                    }
                    catch (IOException)
                    {
                        // apaga o arquivo se não conseguir limpar atributos
                        File.Delete(filePath);
                    }
                }

                // usa FileStream para forçar flush em disco (WriteThrough) e salva conteúdo
                using (var fs = new FileStream(
                        filePath,
                        FileMode.Create,
                        FileAccess.Write,
                        FileShare.None,
                        bufferSize: 4096,
                        FileOptions.WriteThrough))
                {
                    // Flush(true) also asks the operating system to flush its own buffers to the
                    // device, on top of WriteThrough.
                    fs.Write(content, 0, content.Length);
                    fs.Flush(true);
                }

                // reaplica o atributo hidden para esconder o arquivo do usuário
                File.SetAttributes(filePath, File.GetAttributes(filePath) | FileAttributes.Hidden);
            }
            catch (UnauthorizedAccessException uae)
            {
                throw new InvalidOperationException(
                    $"Erro ao salvar arquivo em {filePath}. Verifique as permissões",
                    uae);
            }
            catch (IOException ioEx)
            {
                throw new InvalidOperationException(
                    $"Erro de I/O ao salvar o arquivo em {filePath}",
                    ioEx);
            }
            catch (Exception ex)
            {
                // Catches every remaining exception type, so callers only ever see
                // InvalidOperationException from a write.
                throw new InvalidOperationException(
                    $"Erro inesperado ao salvar o arquivo em {filePath}",
                    ex);
            }
        }

    }
}
