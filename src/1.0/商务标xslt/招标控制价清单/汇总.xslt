<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/*">
    <html>
      <head>
        <title>汇总</title>
      </head>
      <body>
        <h2>汇总</h2>
        <table border="1">
          <tr><th>单项工程</th><th>金额</th></tr>
          <xsl:for-each select="//单项工程">
            <tr><td><xsl:value-of select="单项工程名称"/></td><td><xsl:value-of select="单位工程列表/单项工程合计"/></td></tr>
          </xsl:for-each>
          <tr><td>合计</td><td><xsl:value-of select="sum(//单项工程合计)"/></td></tr>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
