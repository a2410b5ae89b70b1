/*
 * Checks an RSA signature over the UTF-8 bytes of a purchase JSON string, hashed with SHA-1,
 * against the public key kept here in XML form.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;
public static class AndroidSecurePurchase {
    
	static string xmlPublicKey = "<RSAKeyValue><Modulus>YOUR_STORE_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
	
    public static bool Verify(string purchaseJson, string base64Signature)
    {
		using (RSACryptoServiceProvider provider = new RSACryptoServiceProvider()) {
	        try {
				provider.FromXmlString(xmlPublicKey);
				byte[] signature = Convert.FromBase64String(base64Signature);
				SHA1Managed sha = new SHA1Managed();
				byte[] data = System.Text.Encoding.UTF8.GetBytes(purchaseJson);
				bool success=provider.VerifyData(data, sha, signature);
				return success;
			}
			catch (Exception e) {
	            // A malformed key or a signature that is not valid Base64 throws here, is logged,
	            // and the method returns false.
	            Debug.Log(e);
			}
			return false;
		}
    }
}
