// Stand-in for the game's server: lets one port take both plain HTTP (asset host) and TLS (API host),
// answering TLS with a certificate the stand-in makes for itself.
using System;
using System.IO;
using System.IO.Pipelines;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Connections;

namespace GameServer
{
    static class TlsSniffer
    {
        static X509Certificate2 s_certificate;

        static X509Certificate2 certificate
        {
            get
            {
                if (s_certificate == null)
                {
                    using (var rsa = RSA.Create(2048))
                    {
                        var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                        var names = new SubjectAlternativeNameBuilder();
                        names.AddDnsName("localhost");
                        names.AddIpAddress(System.Net.IPAddress.Loopback);
                        request.CertificateExtensions.Add(names.Build());
                        var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
                        s_certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
                    }
                }
                return s_certificate;
            }
        }

        /// <summary>Connection middleware: a first byte of 0x16 (TLS handshake) gets TLS, anything else goes on as plain HTTP.</summary>
        public static async Task Run(ConnectionContext context, ConnectionDelegate next)
        {
            var input = context.Transport.Input;
            var read = await input.ReadAsync();
            bool tls = !read.Buffer.IsEmpty && read.Buffer.FirstSpan[0] == 0x16;
            input.AdvanceTo(read.Buffer.Start);
            if (!tls)
            {
                await next(context);
                return;
            }

            var plain = context.Transport;
            using (var ssl = new SslStream(new DuplexPipeStream(plain), false))
            {
                try
                {
                    await ssl.AuthenticateAsServerAsync(certificate);
                }
                catch (Exception e)
                {
                    Console.WriteLine("tls handshake failed: " + e.Message);
                    return;
                }
                context.Transport = new Duplex(PipeReader.Create(ssl), PipeWriter.Create(ssl));
                try
                {
                    await next(context);
                }
                finally
                {
                    context.Transport = plain;
                }
            }
        }

        sealed class Duplex : IDuplexPipe
        {
            public Duplex(PipeReader input, PipeWriter output) { Input = input; Output = output; }
            public PipeReader Input { get; }
            public PipeWriter Output { get; }
        }

        sealed class DuplexPipeStream : Stream
        {
            readonly Stream m_in;
            readonly Stream m_out;

            public DuplexPipeStream(IDuplexPipe pipe)
            {
                m_in = pipe.Input.AsStream(true);
                m_out = pipe.Output.AsStream(true);
            }

            public override bool CanRead => true;
            public override bool CanWrite => true;
            public override bool CanSeek => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override int Read(byte[] buffer, int offset, int count) => m_in.Read(buffer, offset, count);
            public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken ct) => m_in.ReadAsync(buffer, offset, count, ct);
            public override ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken ct = default) => m_in.ReadAsync(buffer, ct);
            public override void Write(byte[] buffer, int offset, int count) => m_out.Write(buffer, offset, count);
            public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken ct) => m_out.WriteAsync(buffer, offset, count, ct);
            public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken ct = default) => m_out.WriteAsync(buffer, ct);
            public override void Flush() => m_out.Flush();
            public override Task FlushAsync(CancellationToken ct) => m_out.FlushAsync(ct);
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
