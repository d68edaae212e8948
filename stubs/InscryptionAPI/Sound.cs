// Small working replacement for InscryptionAPI's SoundManager: a WAV clip read from the plug-in folder.
using System;
using System.IO;
using System.Text;
using BepInEx;
using UnityEngine;

namespace InscryptionAPI.Sound
{
    public static class SoundManager
    {
        // the clip's length is the data chunk's size over the byte rate of the fmt chunk
        public static AudioClip LoadAudioClip(string guid, string filename)
        {
            byte[] wav = File.ReadAllBytes(Path.Combine(Paths.PluginPath, filename));
            int byteRate = 0;
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
            {
                string chunk = Encoding.ASCII.GetString(wav, i, 4);
                if (chunk == "fmt ") byteRate = BitConverter.ToInt32(wav, i + 16);
                if (chunk == "data") return new AudioClip { name = Path.GetFileNameWithoutExtension(filename), length = (float)BitConverter.ToInt32(wav, i + 4) / byteRate };
            }
            throw new InvalidDataException(filename + " has no data chunk");
        }
    }
}
